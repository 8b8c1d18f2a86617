// Stand-in for the HTE text-typing asset: types a string into a label, one character every 0.05 s.
// Our own small code, written from what SinarioManager calls.
using System.Collections;
using UnityEngine;

namespace NAsoft_HTE
{
    public static class HTE
    {
        public static UILabel _target;
    }

    public class HTE_forInspector : MonoBehaviour
    {
        public string originString;

        /// <summary>Starts typing originString into HTE._target again from its first character.</summary>
        public void Begin_Typing()
        {
            StopCoroutine("Typing");
            StartCoroutine("Typing");
        }

        private IEnumerator Typing()
        {
            HTE._target.text = string.Empty;
            for (int i = 1; i <= originString.Length; i++)
            {
                yield return new WaitForSeconds(0.05f);
                HTE._target.text = originString.Substring(0, i);
            }
        }
    }
}
