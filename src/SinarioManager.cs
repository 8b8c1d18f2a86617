/*
 * Plays one of two scripted dialogue scenes, the prologue or the epilogue, on a single UILabel.
 * The type field picks the scene when the object is enabled. Each line is put in originString on
 * the label's HTE_forInspector and started with Begin_Typing. Fixed WaitForSeconds delays inside a
 * coroutine set the pacing, and the label's effect colour and position mark who is speaking. Scene
 * objects are reached by child index under this transform, so the order of the hierarchy is part
 * of the contract. The epilogue also uses the Singleton's drcFade2 tween and memory images, and it
 * pauses until ClickPresent sets the click flag.
 */
using NAsoft_HTE;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 프롤로그, 에필로그 대화씬 담당
/// </summary>
public class SinarioManager : MonoBehaviour {

	/// <summary>
	/// Picks which coroutine OnEnable starts. Prolog and Epilogue are also the PlayerPrefs keys
	/// that get set to 1.
	/// </summary>
	public enum Sinario { Prolog, Epilogue }
	public Sinario type;
	public UILabel text;
	public Transform trnNeo;
	public Transform trnNPC;

	/// <summary>
	/// Effect colours applied to the label to mark the speaker: clrNeo for Neo's lines and clrNPC
	/// for the other speaker's lines.
	/// </summary>
	public Color clrNeo;
	public Color clrNPC;

	/// <summary>
	/// The epilogue polls this every 0.1 s while the present is shown. Only ClickPresent sets it,
	/// and nothing here sets it back to false.
	/// </summary>
	private bool isClick;

	/// <summary>
	/// Runs on every enable, so each re-enable starts the chosen sequence again from its first
	/// step. The PlayerPrefs flag is written before the coroutine starts, so it is recorded even if
	/// the scene is left partway. The coroutines are started by string name, so renaming
	/// StartProlog or StartEpilogue fails at runtime, not at compile time.
	/// </summary>
	public void OnEnable() {
		if (type == Sinario.Prolog) {
			PlayerPrefs.SetInt("Prolog", 1);
			StartCoroutine("StartProlog");
		}
		if (type == Sinario.Epilogue) {
			PlayerPrefs.SetInt("Epilogue", 1);
			StartCoroutine("StartEpilogue");
		}
	}

	/// <summary>
	/// Prologue timeline. The label's existing text is typed with sound effects muted, then Neo
	/// speaks and the other speaker answers, seven sin names are revealed with icons, and
	/// ButtonClick.OnClick on this object closes the scene. Every pause is a fixed wait, so each
	/// wait has to outlast the typing of its line or the next line replaces it early.
	/// </summary>
	IEnumerator StartProlog() {
		SoundManager.Instance.sndSFX.volume = 0.0f;
		// HTE._target must point at this label before the first Begin_Typing call. The epilogue
		// sets it again at its own start for the same reason.
		HTE._target = text;
		text.fontSize = 50;
		text.transform.localPosition = Vector3.zero;
		// Copies the text the label already holds into originString, so this first passage comes
		// from the scene setup rather than from this code.
		text.GetComponent<HTE_forInspector>().originString = text.text;
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(5.0f);
		text.text = string.Empty;
		// Sound effects return at 0.7 volume after the opening passage has had its 5 seconds.
		SoundManager.Instance.sndSFX.volume = 0.7f;
		O.N(transform.GetChild(0));
		O.FF(transform.GetChild(1));
		yield return new WaitForSeconds(4.0f);

		text.fontSize = 60;
		text.transform.localPosition = Vector3.zero;
		text.effectColor = clrNeo;
		text.GetComponent<HTE_forInspector>().originString = "여긴 어디지?";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);
		text.GetComponent<HTE_forInspector>().originString = "난 누구지?";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);
		text.text = string.Empty;

		O.FF(transform.GetChild(0));
		O.N(transform.GetChild(1));
		yield return new WaitForSeconds(2.5f);
		
		text.effectColor = clrNPC;
		text.fontSize = 35;
		// The other speaker's lines sit at local (300, 200) in size 35. Neo's lines use the centre
		// in size 60.
		text.transform.localPosition = new Vector3(300, 200);
		text.GetComponent<HTE_forInspector>().originString = "눈을 떠요. 네오";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);
		text.GetComponent<HTE_forInspector>().originString = "당신은 죽었습니다.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);
		text.GetComponent<HTE_forInspector>().originString = "당신의 심장은 멈췄고,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);
		text.GetComponent<HTE_forInspector>().originString = "모든 기억은 사라졌습니다.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);
		text.GetComponent<HTE_forInspector>().originString = "이곳은 속죄의 숲";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);
		text.GetComponent<HTE_forInspector>().originString = "그대는 이곳에서";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);
		text.GetComponent<HTE_forInspector>().originString = "7가지 대죄를 만날 거예요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		// 대죄 표시 시작
		for (int i = 0; i < transform.GetChild(1).GetChild(0).childCount; i++) {
			// Every child of the sin group gets O.FF before the group gets O.N. The seven reveals
			// below then call O.N on children 0 to 6 in turn, so the group needs at least seven
			// children or GetChild throws.
			O.FF(transform.GetChild(1).GetChild(0).GetChild(i));
		}
		text.fontSize = 80;
		text.transform.localPosition = Vector3.zero;
		O.N(transform.GetChild(1).GetChild(0));
		text.GetComponent<HTE_forInspector>().originString = "식탐";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		O.N(transform.GetChild(1).GetChild(0).GetChild(0));
		// Each of the seven reveals follows this pattern: type the name, call O.N on the matching
		// child, play Attack2, then wait 1.5 s. The whole reveal takes about 7 × 1.5 = 10.5 s.
		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);
		yield return new WaitForSeconds(1.5f);

		text.GetComponent<HTE_forInspector>().originString = "시기";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		O.N(transform.GetChild(1).GetChild(0).GetChild(1));
		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);
		yield return new WaitForSeconds(1.5f);

		text.GetComponent<HTE_forInspector>().originString = "분노";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		O.N(transform.GetChild(1).GetChild(0).GetChild(2));
		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);
		yield return new WaitForSeconds(1.5f);

		text.GetComponent<HTE_forInspector>().originString = "나태";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		O.N(transform.GetChild(1).GetChild(0).GetChild(3));
		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);
		yield return new WaitForSeconds(1.5f);

		text.GetComponent<HTE_forInspector>().originString = "탐욕";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		O.N(transform.GetChild(1).GetChild(0).GetChild(4));
		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);
		yield return new WaitForSeconds(1.5f);

		text.GetComponent<HTE_forInspector>().originString = "교만";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		O.N(transform.GetChild(1).GetChild(0).GetChild(5));
		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);
		yield return new WaitForSeconds(1.5f);

		text.GetComponent<HTE_forInspector>().originString = "색욕";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		O.N(transform.GetChild(1).GetChild(0).GetChild(6));
		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);
		yield return new WaitForSeconds(1.5f);

		text.fontSize = 35;
		text.transform.localPosition = new Vector3(300, 200);
		text.GetComponent<HTE_forInspector>().originString = "당신이 지은 죄들입니다.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "그대를 이곳으로 이끈 절망,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "그대를 숨 쉬게 했던 기쁨,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "늘 함께였던 고통과 죄악들,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "이제 속죄의 전투로";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "당신의 죄를 정화시키고,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "모든 기억들을 찾으세요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		for (int i = 0; i < transform.GetChild(1).GetChild(0).childCount; i++) {
			O.FF(transform.GetChild(1).GetChild(0).GetChild(i));
		}
		// The alpha tween's duration is forced to 3 seconds before PlayReverse runs it from its
		// end value back to its start. The 4 second wait below lets it finish before the next
		// line.
		transform.GetChild(1).GetComponent<TweenAlpha>().duration = 3.0f;
		transform.GetChild(1).GetComponent<TweenAlpha>().PlayReverse();
		text.text = string.Empty;
		O.FF(transform.GetChild(1).GetChild(1).GetChild(1));
		// 대죄 표시 종료

		yield return new WaitForSeconds(4.0f);
		text.fontSize = 60;
		text.transform.localPosition = Vector3.zero;
		// Here the text is written to the label and then copied into originString, the same way
		// the opening passage is handled.
		text.text = "잊지마세요. 네오";
		text.GetComponent<HTE_forInspector>().originString = text.text;
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(4.0f);

		text.GetComponent<HTE_forInspector>().originString = "당신은 죄인입니다.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(4.0f);
		text.text = string.Empty;

		// Needs a ButtonClick on this same GameObject. Without one, GetComponent returns null and
		// the call throws.
		GetComponent<ButtonClick>().OnClick();
	}

	/// <summary>
	/// Epilogue timeline. It runs the dialogue, a slide show of the memory images, a click-gated
	/// present, a memory view with a fixed wait, and the closing dialogue, then calls O.N on child
	/// 2 and its first child. Each scene change is wrapped in drcFade2 PlayForward and then
	/// PlayReverse.
	/// </summary>
	IEnumerator StartEpilogue() {
		// Forward, then reverse after 0.5 s: the O.FF calls and sprite swaps between the two
		// happen while the tween is at its forward end.
		Singleton.Instance.drcFade2.PlayForward();
		yield return new WaitForSeconds(0.5f);
		Singleton.Instance.drcFade2.PlayReverse();
		text.text = string.Empty;
		O.FF(transform.GetChild(1));
		O.FF(transform.GetChild(0).GetChild(2));
		yield return new WaitForSeconds(2.0f);

		// The epilogue may run without the prologue, so the typing target is set again here.
		HTE._target = text;
		text.fontSize = 35;
		text.effectColor = clrNPC;
		text.transform.localPosition = new Vector3(300, 175);
		text.GetComponent<HTE_forInspector>().originString = "네오";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.0f);

		text.GetComponent<HTE_forInspector>().originString = "드디어 마지막 죄악을 물리쳤군요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(4.0f);

		text.GetComponent<HTE_forInspector>().originString = "마지막으로 줄 선물이 있어요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "그전에, 모든 기억의 순간들을 돌아보세요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(4.5f);

		O.N(transform.GetChild(1));
		text.text = string.Empty;
		Singleton.Instance.drcFade2.PlayForward();
		yield return new WaitForSeconds(0.6f);
		// Reads imgMemories_a[Count - 2], so the list needs at least two entries or this indexing
		// throws.
		transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[Singleton.Instance.imgMemories_a.Count - 2];
		Singleton.Instance.drcFade2.PlayReverse();
		yield return new WaitForSeconds(0.3f);
		
		// 피날레
		yield return new WaitForSeconds(1.0f);
		// Walks the memory list backwards, showing pairs of neighbouring images. With Count = 5, i
		// runs 3, 2, 1, which gives back/front pairs (2, 3), (1, 2) and (0, 1). The last entry,
		// Count - 1, is never shown here. With Count = 2 the loop body does not run.
		for (int i = Singleton.Instance.imgMemories_a.Count - 2; i > 0; i--) {
			transform.GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[i - 1];
			transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[i];
			// Each step plays the position tween forward and a Transition1 sound, then waits 1
			// second.
			transform.GetChild(1).GetChild(0).GetComponent<TweenPosition>().PlayForward();
			SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Transition1);
			yield return new WaitForSeconds(1.0f);
			// The tween is reset for every pair except the last one (i == 1), so the final slide
			// stays where PlayForward left it.
			if (i != 1) {
				transform.GetChild(1).GetChild(0).GetComponent<TweenPosition>().ResetToBeginning();
			}
			// Writes the same pair of sprites again after the wait.
			transform.GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[i - 1];
			transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[i];
		}
		// 피날레 끝

		yield return new WaitForSeconds(1.5f);
		Singleton.Instance.drcFade2.PlayForward();
		yield return new WaitForSeconds(0.5f);
		O.FF(transform.GetChild(1));
		Singleton.Instance.drcFade2.PlayReverse();
		yield return new WaitForSeconds(1.0f);
		// Grandchildren 0 and 1 of child 0's first child get O.N one second apart. Under the next
		// fade, child 0's first two children get O.FF and its third gets O.N.
		O.N(transform.GetChild(0).GetChild(0).GetChild(0));
		yield return new WaitForSeconds(1.0f);
		O.N(transform.GetChild(0).GetChild(0).GetChild(1));
		yield return new WaitForSeconds(0.5f);
		Singleton.Instance.drcFade2.PlayForward();
		yield return new WaitForSeconds(1.0f);
		O.FF(transform.GetChild(0).GetChild(0));
		O.FF(transform.GetChild(0).GetChild(1));
		O.N(transform.GetChild(0).GetChild(2));
		Singleton.Instance.drcFade2.PlayReverse();
		yield return new WaitForSeconds(2.5f);

		text.GetComponent<HTE_forInspector>().originString = "당신을 옥죄고 있던 7개의 족쇄를";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);

		text.GetComponent<HTE_forInspector>().originString = "마침내 모두 풀어냈어요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "어떠셨나요?";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);

		// Neo
		HTE._target = text;
		// Neo's lines in the epilogue sit at local (-350, 125) and the other speaker's at (300,
		// 175). Only colour and position change, so the size stays at 35.
		text.effectColor = clrNeo;
		text.transform.localPosition = new Vector3(-350, 125);
		text.GetComponent<HTE_forInspector>().originString = "이제 끝난건가요?";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);

		text.GetComponent<HTE_forInspector>().originString = "난 이제 어떻게 되는거죠?";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);

		// NPC
		HTE._target = text;
		text.effectColor = clrNPC;
		text.transform.localPosition = new Vector3(300, 175);

		text.GetComponent<HTE_forInspector>().originString = "당신에게 주는 선물이에요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);
		text.text = string.Empty;

		// Calls O.N on child 3 of child 0, then waits until ClickPresent sets isClick. The check
		// runs every 0.1 s, and the loop has no timeout.
		O.N(transform.GetChild(0).GetChild(3));
		while (!isClick) {
			yield return new WaitForSeconds(0.1f);
		}
		O.FF(transform.GetChild(0).GetChild(3));

		text.text = string.Empty;
		// numMemory is set before ViewMemory is called. The collider on imgMemory_a is then turned
		// off so it cannot be clicked during the 34.5 second wait. After the wait, its
		// ButtonClick.OnClick is invoked from code.
		Singleton.Instance.numMemory = 34;
		Singleton.Instance.ViewMemory();
		Singleton.Instance.imgMemory_a.GetComponent<BoxCollider2D>().enabled = false;
		
		yield return new WaitForSeconds(34.5f);
		Singleton.Instance.imgMemory_a.GetComponent<ButtonClick>().OnClick();
		// Switches the background music to Story2 before the farewell dialogue starts.
		SoundManager.Instance.ChangePlayBackGroundMusic(SoundManager.bgm.Story2);
		
		text.text = string.Empty;
		yield return new WaitForSeconds(1.0f);
		HTE._target = text;
		text.GetComponent<HTE_forInspector>().originString = "이제 이별할 시간이군요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "제가 곧 사라지고 나면,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "사랑하는 가족들과 만나고,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "진정한 속죄와 용서를 구하면서,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);

		text.GetComponent<HTE_forInspector>().originString = "새롭게 삶을 살아갈 수 있을 거예요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);

		text.GetComponent<HTE_forInspector>().originString = "잊지 말아요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "인생은 선택의 결과에요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);

		text.GetComponent<HTE_forInspector>().originString = "누구나 죄를 짓고 살아요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);

		text.GetComponent<HTE_forInspector>().originString = "그렇지만";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);

		text.GetComponent<HTE_forInspector>().originString = "누구나 속죄할 수 있어요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);

		text.GetComponent<HTE_forInspector>().originString = "자신을 사랑하고,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "타인을 소중하게 여기세요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);

		text.GetComponent<HTE_forInspector>().originString = "여기까지 잘와줘서 고마워요. 네오";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(4.0f);

		text.GetComponent<HTE_forInspector>().originString = "당신은 이제 죄인이 아닙니다. ";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.5f);

		// Neo
		text.effectColor = clrNeo;
		// A comment-marked switch back to Neo's colour and position, with no change to
		// HTE._target.
		text.transform.localPosition = new Vector3(-350, 125);
		text.GetComponent<HTE_forInspector>().originString = "아, 잠깐,";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.0f);

		text.GetComponent<HTE_forInspector>().originString = "당신은 누군가요?";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);

		text.GetComponent<HTE_forInspector>().originString = "신인가요?";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.0f);

		text.GetComponent<HTE_forInspector>().originString = "당신은 혹시?";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.0f);

		// NPC
		text.effectColor = clrNPC;
		// Returns to the other speaker's colour and position for the closing lines.
		text.transform.localPosition = new Vector3(300, 175);
		text.GetComponent<HTE_forInspector>().originString = "난 당신의 과거에요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);

		text.GetComponent<HTE_forInspector>().originString = "난 당신의 기억속에 있어요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "당신은 나의 선택이었어요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(3.0f);

		text.GetComponent<HTE_forInspector>().originString = "당신의 새로운 인생에";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);

		text.GetComponent<HTE_forInspector>().originString = "축복을 빌어요.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.5f);

		text.GetComponent<HTE_forInspector>().originString = "그럼 이만.";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(2.0f);
		text.text = string.Empty;
		yield return new WaitForSeconds(2.0f);
		// After the last line is cleared and 2 seconds pass, child 2 gets O.N. Six seconds later a
		// centred size 60 line is typed. O.N on child 2's first child ends the coroutine.
		O.N(transform.GetChild(2));
		yield return new WaitForSeconds(6.0f);

		text.fontSize = 60;
		text.transform.localPosition = Vector3.zero;
		text.GetComponent<HTE_forInspector>().originString = "눈을 떠요. 네오";
		text.GetComponent<HTE_forInspector>().Begin_Typing();
		yield return new WaitForSeconds(4.0f);

		text.text = string.Empty;
		yield return new WaitForSeconds(2.0f);
		O.N(transform.GetChild(2).GetChild(0));
	}

	/// <summary>
	/// Sets the flag the epilogue polls while the present is shown. Calling this before that point
	/// lets the wait loop end on its first check.
	/// </summary>
	public void ClickPresent() {
		isClick = true;
	}
}
