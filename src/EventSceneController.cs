/*
 * Plays a scripted cutscene by revealing a cut's script text one character per timed step and
 * acting on angle-bracket commands along the way. Start gathers every EventSceneCut under
 * cutFolder and activates firstCut. Activate and SetCurrent reset the script position, timing,
 * fade and camera for the chosen cut. Each frame, Update advances the fade overlay, then calls
 * UpdateScript only when no fade is running and no touch is awaited. Formatting commands push
 * closing tags onto a stack so partly typed markup stays well-formed, and the touch callbacks
 * either skip ahead or resume after a PAGE wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EventSceneController : MonoBehaviour
{
	public GameObject cutFolder;

	public GameObject window;
	public Image fadeout;
	public Text textOutput;
	public GameObject iconTouch;
	public EventSceneCut firstCut;
	[Range(0.01f, 2.0f)]
	public float waitScript;
	/// <summary>
	/// Bounds applied by the WAIT command; zero or negative values fall back to defaultWait
	/// instead.
	/// </summary>
	static float MIN_WAIT = 0.01f;
	static float MAX_WAIT = 2.0f;

	bool isTouched;
	bool isWaitingStartScreen;
	bool isWaitingTouch;
	bool doSkip;

	/// <summary>
	/// Inspector value of waitScript captured in Start; SetCurrent and a non-positive WAIT restore
	/// it.
	/// </summary>
	float defaultWait;

	EventSceneCut currentCut;

	string script;
	float wait;
	int scriptPos;
	string output;
	int currentCamera;
	EventSceneCut[] cutList;

	FADE fadeMode;
	float fade;
	float fadeSpd;

	System.Collections.Generic.Stack<string> richTextEndTags;

	// Use this for initialization
	void Start () {
		defaultWait = waitScript;

		isWaitingTouch = false;
		isWaitingStartScreen = false;
		isTouched = false;
		// Must exist before Activate runs, since SetCurrent clears it.
		richTextEndTags = new System.Collections.Generic.Stack<string>();

		cutList = cutFolder.GetComponentsInChildren<EventSceneCut>(true);

		Activate(firstCut);
	}

	// Update is called once per frame
	void Update () {
		// Floor on the speed so a fade always finishes; at 0.05 per second a full fade takes 20
		// seconds.
		if (fadeSpd < 0.05f) fadeSpd = 0.05f;

		//フェードイン
		if (fadeMode == FADE.IN) {
			fade -= fadeSpd * Time.deltaTime;
			if (fade <= 0) {
				fade = 0;
				fadeMode = FADE.NONE;
			}
		}

		//フェードアウト
		if (fadeMode == FADE.OUT) {
			fade += fadeSpd * Time.deltaTime;
			if (fade >= 1) {
				fade = 1;
				fadeMode = FADE.NONE;
			}
		}

		if (fadeout != null) {
			Color col = fadeout.color;
			col.a = fade;
			fadeout.color = col;
		}

		//最後に実行する
		if(fadeMode == FADE.NONE && currentCut != null && script != null && !isWaitingTouch) {
			UpdateScript();
		}

		if (iconTouch != null) {
			iconTouch.SetActive(isWaitingTouch);
		}
	}

	/// <summary>
	/// Each shown character adds waitScript to wait and stops the loop, while wait counts down by
	/// frame time, so with waitScript 0.05 about one character appears every 0.05 seconds. With
	/// doSkip the loop runs on to the script's end, a PAGE or another breaking command.
	/// </summary>
	void UpdateScript() {
		bool isPage = false;
		if (wait > 0) wait -= Time.deltaTime; //フレームの間隔時間を減らす

		//起動画面を待つ
		if (isWaitingStartScreen) {
			var startScreen = GameObject.FindObjectOfType<StartScreen>();
			if (startScreen != null && startScreen.isPlaingAnime()) return;
			isWaitingStartScreen = false;
		}

		if (doSkip || wait <= 0) {//指定した時間が経ったら描写する 0なら一気に描写する
			while (scriptPos < script.Length) {
				char c = script[scriptPos++];
				if (c == '\n') { //改行は無かったことにする
					continue;
				} else if (c == '<') { //BBScriptの場合

					//エスケープシーケンスをチェック
					if (script[scriptPos] == '<') {
						output += c;
						++scriptPos;
						continue;
					}

					//コマンドの部分を取得
					string tagOrig = string.Empty;
					while (scriptPos < script.Length) {
						char c2 = script[scriptPos++];
						if (c2 == '>') break;
						if (c2 != '\n' && c2 != ' ' && c2 != '\t') tagOrig += c2;
					}

					//コメントは読み飛ばす
					if (tagOrig.StartsWith("!")) continue;

					var delim = new [] {',','='};
					// Splitting on both ',' and '=' makes "SE,click" and "SE=click" give the same
					// argument "click".
					var tokens = tagOrig.Split(delim);
					int count = 0;

					string tag = tokens[count++].ToUpper();
					if (tag.Equals("COLOR")) { //テキストの色を指定
						// The tag text is passed through as Unity rich text, e.g. "<color=red>".
						output += "<" + tagOrig + ">";
						richTextEndTags.Push("</color>");
						continue;
					}
					if (tag.Equals("/COLOR")) {
						output += "<" + tagOrig + ">";
						richTextEndTags.Pop();
						continue;
					}
					if (tag.Equals("SIZE")) { //テキストのサイズを指定
						output += "<" + tagOrig + ">";
						richTextEndTags.Push("</size>");
						continue;
					}
					if (tag.Equals("/SIZE")) {
						output += "<" + tagOrig + ">";
						richTextEndTags.Pop();
						continue;
					}

					if (tag.Equals("B")) { //Boldは太字
						output += "<" + tagOrig + ">";
						richTextEndTags.Push("</b>");
						continue;
					}
					if (tag.Equals("/B")) {
						output += "<" + tagOrig + ">";
						richTextEndTags.Pop();
						continue;
					}

					if (tag.Equals("I")) { //Italicは斜体
						output += "<" + tagOrig + ">";
						richTextEndTags.Push("</i>");
						continue;
					}
					if (tag.Equals("/I")) {
						output += "<" + tagOrig + ">";
						richTextEndTags.Pop();
						continue;
					}

					if (tag.Equals("BR")) { //改行
						output += "\n";
						continue;
					}
					if (tag.Equals("CLR")) { //文字を消去
						output = string.Empty;
						richTextEndTags.Clear();
						continue;
					}

					// Stops reading and waits for a touch; the text of this page is still
					// displayed below before being cleared.
					if (tag.Equals("PAGE")) { //ページ送り
						richTextEndTags.Clear();
						doSkip = false;
						isWaitingTouch = true;
						isPage = true;
						break;
					}

					if (tag.Equals("NEXT")) { //指定カットに移動する
						// Cut names are compared upper-cased; the break ends this pass, and the
						// new cut's script starts on a later frame.
						Activate(tokens[count++].ToUpper());
						break;
					}

					if(tag.Equals("LOADLEVEL")) {//シーンを切り替える
						string arg = tokens[count++].ToUpper();
						if (arg.Equals("GAME")) {
							Main.LoadScene(Main.SCENE.GAME);
						}
						if (arg.Equals("MENU")) {
							Main.LoadScene(Main.SCENE.MENU);
						}
						if (arg.Equals("TITLE")) {
							Main.LoadScene(Main.SCENE.TITLE);
						}
						break;
					}

					if(tag.Equals("WINDOW")) { //ウィンドウの表示非表示
						string arg = tokens[count++].ToUpper();
						if (arg.Equals("ON")) {
							window.SetActive(true);
						}
						if (arg.Equals("OFF")) {
							window.SetActive(false);
						}
						continue;
					}

					if (tag.Equals("BGM")) {
						string bgm = tokens[count++].ToUpper();
						if (bgm.Equals("STOP")) {
							AudioManager.Instance.StopBGM();
						} else {
							AudioManager.Instance.PlayBGM(bgm);
						}
						continue;
					}

					if (tag.Equals("SE")) {
						string se = tokens[count++].ToUpper();
						AudioManager.Instance.PlaySE(se, 0);
						continue;
					}

					if (tag.Equals("FADE")) { //即座に暗転
						// Sets the overlay alpha at once, clamped to the range 0 to 1.
						float t = float.Parse(tokens[count++]);
						fade = Mathf.Clamp(t, 0, 1);
						fadeMode = FADE.NONE;
						continue;
					}
					if (tag.Equals("FADEIN")) { //フェードイン
						float t = float.Parse(tokens[count++]);
						// A zero or negative speed completes the fade immediately and reading
						// continues.
						if (t <= 0) {
							fadeMode = FADE.NONE;
							fade = 0;
							continue;
						}

						fadeMode = FADE.IN;
						fadeSpd = t;
						break;
					}
					if (tag.Equals("FADEOUT")) { //フェードアウト
						float t = float.Parse(tokens[count++]);
						if (t <= 0) {
							fadeMode = FADE.NONE;
							fade = 1;
							continue;
						}

						fadeMode = FADE.OUT;
						fadeSpd = t;
						break;
					}

					// Per-character delay, e.g. 5 becomes 2.0, 0.001 becomes 0.01, and 0 restores
					// defaultWait.
					if (tag.Equals("WAIT")) { //文字送りの間隔
						waitScript = float.Parse(tokens[count++]);
						if (waitScript <= 0) {
							waitScript = defaultWait;
						} else if (waitScript < MIN_WAIT) {
							waitScript = MIN_WAIT;
						} else if (waitScript > MAX_WAIT) {
							waitScript = MAX_WAIT;
						}
						continue;
					}
					if (tag.Equals("DELAY")) { //次の描写まで指定した時間停止する
						// The pause is kept only when not skipping; while skipping, reading
						// continues with the value left in wait.
						wait = float.Parse(tokens[count++]);
						if (doSkip) {
							continue;
						} else {
							break;
						}
					}
					if (tag.Equals("ACTIVE")) { //指定したオブジェクトのアクティブを切り替える
						int id = int.Parse(tokens[count++]);
						string arg = tokens[count++].ToUpper();
						// Out-of-range ids and null entries are ignored.
						if (currentCut.objects != null && 0 <= id && id < currentCut.objects.Length && currentCut.objects[id] != null) {
							if (arg.Equals("ON")) {
								currentCut.objects[id].SetActive(true);
							}
							if (arg.Equals("OFF")) {
								currentCut.objects[id].SetActive(false);
							}
						}
						continue;
					}

					if (tag.Equals("CAMERA")) { //指定したカメラに移動する
						currentCamera = int.Parse(tokens[count++]);
						if (currentCut.cameras != null) {
							for (int i = 0; i < currentCut.cameras.Length; i++) {
								if (currentCut.cameras[i] != null) {
									currentCut.cameras[i].gameObject.SetActive(i == currentCamera);
								}
							}
						}
						continue;
					}

					if (tag.Equals("STARTSCREEN")) { //スタート画面を制御する
						string arg = tokens[count++].ToUpper();
						if (arg.Equals("OPEN")) {
							StartScreen.Open(false);
						}
						if (arg.Equals("CLOSE")) {
							StartScreen.Close(false);
						}
						// Makes later UpdateScript calls return early while a StartScreen is
						// playing its animation.
						if (arg.Equals("WAIT")) {
							isWaitingStartScreen = true;
						}
						continue;
					}

					//タグはそのまま
					output += "<" + tagOrig + ">";
				} else { //通常文字
					output += c;
					if (!doSkip) {
						// wait is added to rather than set, so time overshot by a long frame
						// shortens the next delay.
						wait += waitScript;
						break;
					}
				}
			}

			//画面に出力
			if (textOutput != null) {
				string endTags = string.Empty;
				// A Stack enumerates from the most recently pushed tag, so inner tags close first.
				foreach(var row in richTextEndTags) {
					endTags += row;
				}
				textOutput.text = output + endTags;
			}

			//ページ送り
			if(isPage) {
				output = string.Empty;
				richTextEndTags.Clear();
			}
		}
	}

	/// <summary>
	/// Activates the given cut and disables every other cut; returns false if it is not in cutList,
	/// in which case the current cut stays as it was.
	/// </summary>
	bool Activate(EventSceneCut activeCut) {
		bool result = false;
		if (cutList != null) {
			foreach (var row in cutList) {
				if (row == activeCut) {
					SetCurrent(row);
					result = true;
				} else {
					row.gameObject.SetActive(false);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Matches by upper-cased GameObject name, so activeCutName must already be upper case to
	/// match.
	/// </summary>
	bool Activate(string activeCutName) {
		bool result = false;
		if (cutList != null) {
			foreach (var row in cutList) {
				if (row.name.ToUpper() == activeCutName) {
					SetCurrent(row);
					result = true;
				} else {
					row.gameObject.SetActive(false);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// scriptAsset takes precedence over the inline script string.
	/// </summary>
	void SetCurrent(EventSceneCut cut) {
		currentCut = cut;
		if (currentCut.scriptAsset != null) {
			script = currentCut.scriptAsset.text;
		} else {
			script = currentCut.script;
		}
		scriptPos = 0;
		cut.gameObject.SetActive(true);
		wait = 0;
		waitScript = defaultWait;
		isWaitingTouch = false;
		doSkip = false;
		fadeMode = FADE.NONE;
		currentCamera = 0;
		UpdateCamera();
		richTextEndTags.Clear();
	}

	void UpdateCamera() {
		if (currentCut.cameras != null) {
			for (int i = 0; i < currentCut.cameras.Length; i++) {
				if (currentCut.cameras[i] != null) {
					currentCut.cameras[i].gameObject.SetActive(i == currentCamera);
				}
			}
		}
	}

	public void OnTouchDown() {
		isTouched = true;
	}

	public void OnTouchUp() {
		// Touches count only while the window is shown; at a PAGE wait the touch resumes reading,
		// otherwise it sets doSkip so the rest of the text appears at once.
		if (isTouched && window.activeSelf) {
			if (isWaitingTouch) {
				isWaitingTouch = false;
				wait = 0; //すぐに再開する
			} else {
				doSkip = true;
				wait = 0; //すぐに再開する
			}
		}
		isTouched = false;
	}

	enum FADE {
		NONE = 0,
		IN = 1,
		OUT = 2
	}
}
