/*
 * Runs the game's screen fades and view changes through one transition image. Coroutines darken it
 * with DOTween, swap which player rig, camera, prop or UI is active while it is dark, then snap it
 * to opaque and tween it clear again. Most fades raise inTransition for their duration, and many
 * also hold GameManager.instance.isConversing. The state they change lives on GameManager.instance
 * and its scene managers, and each coroutine changes it at fixed points on the fade timeline.
 * Intro coroutines chain through FadeToSleep and FadeOutSeq7, and small helpers start Yarn
 * dialogue nodes and time control prompts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Yarn.Unity;
using UnityEngine.SceneManagement;

/// <summary>
/// Every fade here is a coroutine timed with WaitForSeconds, and DOTween tweens run on scaled time
/// by default, so both follow Time.timeScale. A timescale of zero freezes a fade halfway. Callers
/// start most fades with StartCoroutine; FadeOut, StartDialogue and ShowEscText start their own
/// coroutines on this component.
/// </summary>
public class UIManager : MonoBehaviour {

    /// <summary>
    /// Each write to this image's color copies r, g and b from its current color and changes only
    /// alpha, so the tint set in the scene is kept. Fades that return to play switch it off once
    /// the clear tween has finished. Fades that end by loading a scene leave it on and opaque.
    /// </summary>
    public Image transitionImage;

    public TMP_Text controlsText;
    /// <summary>
    /// Shown for a short while by ShowEscText. Every intro fade-in hides it again at its end, even
    /// if that two-second window has not run out.
    /// </summary>
    public TMP_Text escText;

    public NotifSystem notifSystem;
    public RectTransform notifParent;

    /// <summary>
    /// True from the first step of a fade until its screen is clear again. Fades that load a scene
    /// or go to sleep never lower it themselves; the next fade-in or the new scene has to reset it.
    /// </summary>
    public bool inTransition;

    /// <summary>
    /// Runs Yarn nodes for StartDialogue. Dialogue stops it before each new node starts.
    /// </summary>
    public DialogueRunner dialogueRunner;
    public GameObject dialogueCanvas;

    public ConsumeSlider consumeSlider;

    public GameObject screenSpaceUI;
    public GameObject objectsParent;
    public RectTransform keys;

    public ComputerManager computerManager;

    public GameObject computerUI;

    public RectTransform silhouette;

    public RectTransform arrow;

    public GameObject crosshairParent;

    public GameObject radioNameParent;
    public TMP_Text radioName;

    public InteractableObjectUI interactableObjectUI;

    /// <summary>
    /// Each SceneIntroText here is started with StartTyping. Its isTyping flag is then polled once
    /// per frame until the text has finished.
    /// </summary>
    public SceneIntroText trailIntroText;

    public SceneIntroText introText;
    public SceneIntroText introText2;
    public SceneIntroText introText3;

    public SceneIntroText introText5;

    public SceneIntroText introText6;

    public SceneIntroText introText7_1;
    public SceneIntroText introText7_2;

    public SceneIntroText introText8_1;
    public SceneIntroText introText8_2;

    /// <summary>
    /// These full-screen intro and outro sequences are switched on only while they play. The fades
    /// poll their isDone flag each frame and switch them off again afterwards.
    /// </summary>
    public IntroManagerWatchtower seq6IntroManager;
    public IntroManagerWatchtower seq7IntroManager;
    public IntroManagerWatchtower seq8IntroManager;
    public IntroManagerWatchtower seq8OutroManager;
    public SceneIntroText campIntroText;

    public GameObject viewFinderParent;
    public GameObject viewFinder;

    public Image flashImage;

    public GameObject npcRadioName;
    /// <summary>
    /// Shown only while the player lies under the bed, between FadeFromFpsToUnderBed and
    /// FadeToFPSFromUnderBed.
    /// </summary>
    public GameObject microphoneUI;

    /// <summary>
    /// Starts the scene with the "Interior" mixer parameter at -18, the same value
    /// FadeToOutsideDiner restores, so both give the same outside mix. GameManager.instance must
    /// already exist when this runs.
    /// </summary>
    public void Start() {
        GameManager.instance.audioMixer.SetFloat("Interior", -18f);
    }

    /// <summary>
    /// Plain reveal with no intro text. The image stays as it is for 0.5 s, snaps to opaque at 0.5
    /// s and clears over 1 s, finishing at 1.5 s. At 2.0 s the image is switched off and the flags
    /// are cleared.
    /// </summary>
    public IEnumerator FadeIn() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);
        // A 1.5 s wait covers the 1 s tween with 0.5 s to spare, so the image is fully clear
        // before it is deactivated.
        yield return new WaitForSeconds(1.5f);

        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;
        // This also clears isConversing, even though this method never set it, so whatever set it
        // before the fade is released here.
        GameManager.instance.isConversing = false;
    }

    /// <summary>
    /// Trail opening: the image is switched on but its alpha is left as it is, while trailIntroText
    /// types. Then the image snaps to opaque and clears over 1 s. RV controls are ignored from the
    /// start of typing until the screen is clear.
    /// </summary>
    public IEnumerator FadeInWithTrailIntro() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        // Typing starts before the test-mode check, so the text begins even when the wait for it
        // is skipped.
        trailIntroText.StartTyping();

        bool whileTyping = true;
        GameManager.instance.rVController.ignoreControls = true;
        // In trail test mode with skipStartText set, the loop is bypassed and the reveal starts at
        // once while the text may still be typing.
        if (TestingStartTrail.instance.inTestMode && TestingStartTrail.instance.skipStartText) {

        } else {
            // The flag is checked before each yield, so the loop always lasts at least one frame
            // even if typing ended on the frame it began.
            while (whileTyping) {
                if (!trailIntroText.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1.5f);
        // Controls come back only after the 1.5 s wait, when the 1 s clear tween has finished.
        GameManager.instance.rVController.ignoreControls = false;
        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;
    }

    /// <summary>
    /// Watchtower first intro. isConversing is held for the whole fade. The intro text types over
    /// the image in whatever alpha it has, then the image snaps to opaque and clears over 1 s.
    /// </summary>
    public IEnumerator FadeInWithIntro() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        GameManager.instance.isConversing = true;

        // When TestingWatchTower is in test mode with skipStartText set, introText is never
        // started and the reveal begins on the first frame.
        if(TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {
            introText.StartTyping();

            bool whileTyping = true;

            while (whileTyping) {
                if (!introText.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1.5f);

        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;
    }

    /// <summary>
    /// Start of sequence 2. The screen is forced opaque, Seq2Start runs after 2 s while the screen
    /// is black, introText2 types, and the screen clears over 1 s. During the reveal the Game mixer
    /// fade and the bed conversation begin.
    /// </summary>
    public IEnumerator FadeInWithIntro2() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        // Alpha is set to 1 here, before the 2 s wait, so the scene swapped in by Seq2Start is
        // never visible. It is set to 1 again before the reveal tween.
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);

        GameManager.instance.isConversing = true;
        yield return new WaitForSeconds(2f);
        // Seq2Start is called in both test and normal runs. Only the typing is skipped in test
        // mode.
        GameManager.instance.watchTowerManager.Seq2Start();
        if(TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {
            introText2.StartTyping();

            bool whileTyping = true;

            while (whileTyping) {
                if (!introText2.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        // Runs on this component as a separate coroutine, so the fade below does not wait for it.
        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 0.5f, 0f));

        // Starts at the same moment as the reveal tween. This method ends about 1.5 s later,
        // whether or not the conversation has finished.
        StartCoroutine(GameManager.instance.watchTowerManager.StartBedConvo());

        yield return new WaitForSeconds(1.5f);

        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;
        // In test-skip runs the state is set to OnRadioBed after the reveal. Normal runs leave the
        // state to StartBedConvo.
        if (TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {
            GameManager.instance.watchTowerManager.state = WatchTowerManager.State.OnRadioBed;
        }
    }

    /// <summary>
    /// Start of sequence 3. Same timeline as FadeInWithIntro2: black, 2 s wait, Seq3Start,
    /// introText3, then a 1 s reveal with the Game mixer fade. No conversation is started here.
    /// </summary>
    public IEnumerator FadeInWithIntro3() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);

        GameManager.instance.isConversing = true;
        yield return new WaitForSeconds(2f);
        GameManager.instance.watchTowerManager.Seq3Start();
        if(TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {
            introText3.StartTyping();

            bool whileTyping = true;

            while (whileTyping) {
                if (!introText3.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 0.5f, 0f));

        yield return new WaitForSeconds(1.5f);

        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;
    }

    /// <summary>
    /// Start of sequence 5. Same shape as FadeInWithIntro3, using Seq5Start and introText5. During
    /// the reveal the seq-5 bed camera may be enabled, and once the screen is clear an "EyesOpen"
    /// subtitle shows for 5 s.
    /// </summary>
    public IEnumerator FadeInWithIntro5() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);

        GameManager.instance.isConversing = true;
        yield return new WaitForSeconds(2f);
        GameManager.instance.watchTowerManager.Seq5Start();
        if(TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {
            introText5.StartTyping();

            bool whileTyping = true;

            while (whileTyping) {
                if (!introText5.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 0.5f, 0f));

        // FadeToSleep sets seq to Seq5 before it starts this coroutine, so on that path the bed
        // camera is always enabled. A direct call with a different seq skips it.
        if (GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq5) {
            GameManager.instance.watchTowerManager.bedMovingCamSeq5.enabled = true;
        }

        yield return new WaitForSeconds(1.5f);

        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;

        // The subtitle is shown only after inTransition and isConversing have been cleared, about
        // 3.5 s after the typing ends.
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "EyesOpen"), 5f);
    }

    /// <summary>
    /// Start of sequence 6, in two stages: first the seq6IntroManager full-screen sequence runs to
    /// isDone, then the cursor is hidden and introText6 types, all while the screen is black. After
    /// that comes the usual 1 s reveal with the Game mixer fade.
    /// </summary>
    public IEnumerator FadeInWithIntro6() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);

        GameManager.instance.isConversing = true;

        // Unlike sequences 2, 3 and 5, test-skip runs here also skip the 2 s wait and the
        // Seq6Start call. Only the seq value set by FadeToSleep changes.
        if (TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {

            yield return new WaitForSeconds(2f);
            // Seq6Start runs before the intro manager is activated, so the scene is set up behind
            // the black screen while the intro plays.
            GameManager.instance.watchTowerManager.Seq6Start();

            seq6IntroManager.gameObject.SetActive(true);

            seq6IntroManager.StartTyping();

            // Waits frame by frame. The loop exits on the first frame isDone is true, and never
            // exits if it stays false.
            while (!seq6IntroManager.isDone) {
                yield return null;
            }

            seq6IntroManager.gameObject.SetActive(false);
        }

        // The cursor is hidden after the intro manager's sequence and before the text, in both
        // test and normal runs.
        GameManager.instance.HideCursor();

        if (TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {
            introText6.StartTyping();

            bool whileTyping = true;

            while (whileTyping) {
                if (!introText6.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 0.5f, 0f));

        yield return new WaitForSeconds(1.5f);

        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;
    }

    /// <summary>
    /// Start of sequence 7. Same shape as FadeInWithIntro6, but two texts, introText7_1 and then
    /// introText7_2, are typed one after the other. Once the screen is clear, Seq7ConvoAtStart is
    /// started.
    /// </summary>
    public IEnumerator FadeInWithIntro7() {
        // isConversing is raised before the image is shown, the reverse of the order in the other
        // intros. Both happen in the same frame, so nothing runs between them.
        GameManager.instance.isConversing = true;
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        if(TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {
            yield return new WaitForSeconds(2f);
            GameManager.instance.watchTowerManager.Seq7Start();

            seq7IntroManager.gameObject.SetActive(true);

            seq7IntroManager.StartTyping();

            while (!seq7IntroManager.isDone) {
                yield return null;
            }

            seq7IntroManager.gameObject.SetActive(false);
        }

        GameManager.instance.HideCursor();

        if (TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {
            introText7_1.StartTyping();

            bool whileTyping = true;

            while (whileTyping) {
                if (!introText7_1.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        // The second text is started only after the first has stopped typing, so the two never
        // overlap.
        if (TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {
            introText7_2.StartTyping();
            bool whileTyping = true;

            while (whileTyping) {
                if (!introText7_2.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 0.5f, 0f));

        yield return new WaitForSeconds(1.5f);

        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;

        // This begins only after isConversing has been cleared, so the conversation starts with
        // the flag low.
        StartCoroutine(GameManager.instance.watchTowerManager.Seq7ConvoAtStart());
        
    }

    /// <summary>
    /// Start of sequence 8, reached from FadeOutSeq7. The screen is black, the seq8IntroManager
    /// sequence runs, the cursor is hidden, introText8_2 types, and then comes a 1 s reveal. The
    /// Game mixer fade and StartBedConvoSeq8 start at the beginning of the reveal.
    /// </summary>
    public IEnumerator FadeInWithIntro8() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        GameManager.instance.isConversing = true;

        if (TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {

            yield return new WaitForSeconds(2f);
            // As in sequences 6 and 7, test-skip runs skip both the 2 s wait and Seq8Start.
            GameManager.instance.watchTowerManager.Seq8Start();

            seq8IntroManager.gameObject.SetActive(true);

            seq8IntroManager.StartTyping();

            while (!seq8IntroManager.isDone) {
                yield return null;
            }

            seq8IntroManager.gameObject.SetActive(false);
        }

        GameManager.instance.HideCursor();
        if (TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {

        } else {
            introText8_2.StartTyping();

            bool whileTyping = true;

            while (whileTyping) {
                if (!introText8_2.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        StartCoroutine(FadeMixerGroup.StartFade(GameManager.instance.audioMixer, "Game", 0.5f, 0f));

        // Starts with the reveal and is not awaited. In test-skip runs the state is set to
        // OnRadioBed once the screen is clear, as in FadeInWithIntro2.
        StartCoroutine(GameManager.instance.watchTowerManager.StartBedConvoSeq8());
        yield return new WaitForSeconds(1.5f);
        
        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;

        if (TestingWatchTower.instance.inTestMode && TestingWatchTower.instance.skipStartText) {
            GameManager.instance.watchTowerManager.state = WatchTowerManager.State.OnRadioBed;
        }
    }

    /// <summary>
    /// Fades to black over 0.5 s and loads the "Trail End" scene after exactly 0.5 s, while the
    /// image is still opaque and inTransition is still true.
    /// </summary>
    public IEnumerator FadeOutSeq8() {
        inTransition = true;
        GameManager.instance.isConversing = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);

        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 0.5f);

        yield return new WaitForSeconds(0.5f);

        GameManager.instance.LoadScene("Trail End");
    }

    /// <summary>
    /// Ending of sequence 8. The screen fades to black over 1 s and, at 1.5 s, movement is turned
    /// off and the cursor shown. The outro sequence then plays to isDone, and 1.5 s later "Credits
    /// Scene" is loaded. The screen stays black and inTransition stays set until the load.
    /// </summary>
    public IEnumerator FadeOutWithOutro() {
        inTransition = true;
        GameManager.instance.isConversing = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);

        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(1.5f);

        // The controller is turned off only after the screen has gone fully black, so the player
        // can still move during the first 1.5 s.
        GameManager.instance.firstPersonController.enabled = false;
        GameManager.instance.ShowCursor();

        seq8OutroManager.gameObject.SetActive(true);

        seq8OutroManager.StartTyping();

        while (!seq8OutroManager.isDone) {
            yield return null;
        }

        // This gives a 1.5 s black pause between the end of the outro and the scene load.
        yield return new WaitForSeconds(1.5f);

        GameManager.instance.LoadScene("Credits Scene");
    }

    /// <summary>
    /// Campfire opening, with the same shape as the trail intro but gated by TestingCampfire. The
    /// text types before any alpha change, then the screen clears over 1 s, and once it is clear
    /// the "LeadToSmoke" subtitle shows for 5 s. isConversing is not touched here.
    /// </summary>
    public IEnumerator FadeInWithCampIntro() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        // A test-skip run never calls StartTyping, so campIntroText stays idle, unlike the trail
        // intro, which starts its text in both cases.
        if(TestingCampfire.instance.inTestMode && TestingCampfire.instance.skipStartText) {

        } else {
            campIntroText.StartTyping();

            bool whileTyping = true;

            while (whileTyping) {
                if (!campIntroText.isTyping) {
                    whileTyping = false;
                }
                yield return null;
            }
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1.5f);

        transitionImage.gameObject.SetActive(false);
        escText.gameObject.SetActive(false);
        inTransition = false;

        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "LeadToSmoke"), 5f);
    }

    /// <summary>
    /// Starts _FadeOut on this component, so callers that cannot run coroutines can still trigger a
    /// scene change.
    /// </summary>
    public void FadeOut(string sceneName) {
        StartCoroutine(_FadeOut(sceneName));
    }

    /// <summary>
    /// Fades from clear to black over 1 s and loads the given scene after exactly 1 s, when the
    /// tween has just finished. The image is left on and opaque, and inTransition is left true.
    /// </summary>
    public IEnumerator _FadeOut(string sceneName) {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(1f);

        GameManager.instance.LoadScene(sceneName);
    }

    #region RV To FPS
    /// <summary>
    /// Leaves the RV for first-person play. Timeline: the horn collider is hidden and the
    /// engine-end sound plays, the screen is fully black by 1 s, the rigs are swapped at 1.5 s, the
    /// reveal runs from 1.5 s to 2.5 s, and the flag clears at 2.5 s.
    /// </summary>
    public IEnumerator FadeToFPS() {
        // The horn collider is switched off before anything else, so it is gone from the first
        // frame of the fade.
        GameManager.instance.rVController.hornCollider.SetActive(false);
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        GameManager.instance.rVController.rvEndAudioSource.Play();

        yield return new WaitForSeconds(1.5f);

        GameManager.instance.playerDrive.gameObject.SetActive(false);
        // Only the position is copied from fPTransform; the first-person player keeps its own
        // rotation. The move happens before the object is activated.
        GameManager.instance.playerFP.transform.position = GameManager.instance.rVController.fPTransform.position;
        GameManager.instance.playerFP.gameObject.SetActive(true);
        // A kinematic rigidbody is no longer moved by physics, so the parked RV stays put while
        // the player is on foot. FadeToDrive turns this back off.
        GameManager.instance.rVController.rigidbody.isKinematic = true;

        // The lights are switched off only when the RV is near its destination. FadeToDrive
        // switches them back on under the same condition.
        if (GameManager.instance.rVController.isCloseToDestination) {
            GameManager.instance.rVController.TurnOffLights();
        }

        // Snaps to opaque before revealing. The image is switched off and inTransition cleared once
        // the 1 s reveal tween is done.
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        // Unlike the intros, this waits exactly the tween's 1 s before switching the image off.
        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }
    #endregion

    #region FPS To RV
    /// <summary>
    /// Returns from first-person to the RV. Timeline: justSatDown is set and the horn collider
    /// comes back at the start, the idle sound fades and the screen darkens over 1 s. The end sound
    /// and lights come at 0.5 s, the rigs are swapped at 1.5 s, and the reveal ends at 2.5 s with
    /// rvState set to StoppedRV.
    /// </summary>
    public IEnumerator FadeToDrive() {
        // justSatDown is set on the very first frame, before any wait, so RV code sees it for the
        // whole transition.
        GameManager.instance.rVController.justSatDown = true;

        inTransition = true;

        transitionImage.gameObject.SetActive(true);
        GameManager.instance.rVController.hornCollider.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        // Runs in parallel on this component. Its arguments go to FadeAudioSource.StartFade
        // unchanged.
        StartCoroutine(FadeAudioSource.StartFade(GameManager.instance.rVController.rvIdleAudioSource, 0.5f, 0.2f, 0f));

        yield return new WaitForSeconds(0.5f);

        // Plays at 0.5 s, halfway through the darkening tween.
        GameManager.instance.rVController.rvEndAudioSource.Play();

        if (GameManager.instance.rVController.isCloseToDestination) {
            GameManager.instance.rVController.TurnOnLights();
        }

        yield return new WaitForSeconds(1f);
        GameManager.instance.playerDrive.gameObject.SetActive(true);
        GameManager.instance.playerFP.gameObject.SetActive(false);
        // Physics is handed back to the RV while the screen is opaque, before the reveal.
        GameManager.instance.rVController.rigidbody.isKinematic = false;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        // rvState changes only after the screen is clear, so during the transition the RV is in
        // whatever state it had before.
        GameManager.instance.rVController.rvState = RVController.RVState.StoppedRV;
        inTransition = false;

        // Sets the "GetUp" control prompt last, after the screen has cleared.
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp"); ;
    }
    #endregion

    #region RV to Diner
    /// <summary>
    /// Walks the player from outside into the diner. The screen darkens over 1 s, the player is
    /// moved to playerInside at 1.5 s, the inside mixer levels are applied, and the screen clears
    /// by 2.5 s. Then the waitress greeting starts if it has not yet been done.
    /// </summary>
    public IEnumerator FadeToInsideDiner() {
        // Stops coroutines running on this component, such as a HideControlsIn timer or another
        // fade started here, so that two fades do not drive the image at once. DOTween tweens are
        // not coroutines and keep running.
        StopAllCoroutines();

        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        StartCoroutine(FadeAudioSource.StartFade(GameManager.instance.rVController.rvIdleAudioSource, 0.5f, 0.2f, 0f));

        // dinerState switches to PlayerInside at the start of the fade, 1.5 s before the player is
        // actually moved.
        GameManager.instance.dinerManager.dinerState = DinerManager.DinerState.PlayerInside;

        yield return new WaitForSeconds(1.5f);

        // The player object is off while its position and rotation are copied from playerInside,
        // so no component on it runs mid-move. It is then switched back on.
        GameManager.instance.playerFP.SetActive(false);
        GameManager.instance.playerFP.transform.position = GameManager.instance.dinerManager.playerInside.transform.position;
        GameManager.instance.playerFP.transform.rotation = GameManager.instance.dinerManager.playerInside.transform.rotation;
        GameManager.instance.playerFP.SetActive(true);

        // The inside mix is Ambience -6, Radio -15 and Interior 0. FadeToOutsideDiner restores 0,
        // 0 and -18.
        GameManager.instance.audioMixer.SetFloat("Ambience", -6f);
        GameManager.instance.audioMixer.SetFloat("Radio", -15f);
        GameManager.instance.audioMixer.SetFloat("Interior", 0f);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        // The greeting coroutine starts only after the screen is clear, and only until
        // waitressIntroDone is set.
        if (!GameManager.instance.dinerManager.waitressIntroDone) {
            StartCoroutine(GameManager.instance.dinerManager.waitress.PlayerEntered());
        }
    }

    /// <summary>
    /// Darkens to black over 1 s, holds black until t seconds have passed, then clears over 1 s.
    /// For example, with t = 3 the screen is fully black at 1 s, the reveal runs from 3 s to 4 s,
    /// and the image is switched off at 4 s.
    /// </summary>
    public IEnumerator FadeForTime(float t) {
        // Cancels coroutines on this component for the same reason as FadeToInsideDiner.
        StopAllCoroutines();
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        // t is measured from the start of the darkening. If t is below 1, the image is snapped to
        // opaque before the first tween has finished.
        yield return new WaitForSeconds(t);

        // The flag is cleared as the reveal begins, not after it, so other code may act during the
        // last 1 s of clearing.
        inTransition = false;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
    }
    #endregion

    #region Diner To RV
    /// <summary>
    /// Takes the player from inside the diner back outside. This is the reverse of
    /// FadeToInsideDiner, with the same timeline: dinerState is set at the start, the player is
    /// moved to playerOutside at 1.5 s, and the outside mix is restored before the reveal.
    /// </summary>
    public IEnumerator FadeToOutsideDiner() {
        StopAllCoroutines();
        // If the waitress is still walking up for her greeting when the player leaves, she is
        // switched to a random walk so she does not keep approaching an empty spot.
        if (GameManager.instance.dinerManager.waitress.state == Waitress.State.ApproachPlayer && !GameManager.instance.dinerManager.waitressIntroDone) {
            GameManager.instance.dinerManager.waitress.StartRandomWalk();
        }

        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        StartCoroutine(FadeAudioSource.StartFade(GameManager.instance.rVController.rvIdleAudioSource, 0.5f, 0.2f, 0f));

        // Set at the start, before the player has moved, as in FadeToInsideDiner.
        GameManager.instance.dinerManager.dinerState = DinerManager.DinerState.PlayerOutside;

        yield return new WaitForSeconds(1.5f);

        GameManager.instance.playerFP.SetActive(false);
        GameManager.instance.playerFP.transform.position = GameManager.instance.dinerManager.playerOutside.transform.position;
        GameManager.instance.playerFP.transform.rotation = GameManager.instance.dinerManager.playerOutside.transform.rotation;
        GameManager.instance.playerFP.SetActive(true);

        // These values match Start, so leaving the diner returns the mixer to the mix the scene
        // began with.
        GameManager.instance.audioMixer.SetFloat("Ambience", 0f);
        GameManager.instance.audioMixer.SetFloat("Radio", 0f);
        GameManager.instance.audioMixer.SetFloat("Interior", -18f);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }
    #endregion

    #region Diner To Seat
    /// <summary>
    /// Sits the player in the active booth. The seats are turned off at the start, the player rig
    /// is swapped for the booth's seated rig at 1.5 s, and the lock and subtitle rules are applied
    /// while the screen is black. After the reveal at 2.5 s, the waitress and control prompts
    /// react.
    /// </summary>
    public IEnumerator FadeToDinerSeat() {
        StopAllCoroutines();

        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        StartCoroutine(FadeAudioSource.StartFade(GameManager.instance.rVController.rvIdleAudioSource, 0.5f, 0.2f, 0f));

        // Seat colliders or prompts are turned off at once, so no other seat can be chosen during
        // the fade. FadeToFPSDiner turns them back on.
        GameManager.instance.dinerManager.TurnOffSeats();

        yield return new WaitForSeconds(1.5f);

        // PlayerSeated is set only once the screen is opaque, unlike the inside and outside fades,
        // which set their state at the start.
        GameManager.instance.dinerManager.dinerState = DinerManager.DinerState.PlayerSeated;
        GameManager.instance.playerFP.gameObject.SetActive(false);
        GameManager.instance.dinerManager.activeBooth.playerInSeat.SetActive(true);

        // Lock rule: the player is held in the seat only when they have peed, the order is taken,
        // the diner is not done, and the booth is the original one. For example, with peed = true,
        // order taken = true, the original booth and dinerDone = false, the player is locked; in
        // another booth they get the "WrongBooth" subtitle instead.
        if(GameManager.instance.dinerManager.playerPeed && GameManager.instance.dinerManager.waitressOrderTaken 
            && GameManager.instance.dinerManager.activeBooth == GameManager.instance.dinerManager.originalBooth
            && !GameManager.instance.dinerManager.dinerDone) {

            GameManager.instance.dinerManager.playerLockedToSeat = true;

        } else if(GameManager.instance.dinerManager.playerPeed && GameManager.instance.dinerManager.waitressOrderTaken 
            && !GameManager.instance.dinerManager.dinerDone
            && GameManager.instance.dinerManager.activeBooth != GameManager.instance.dinerManager.originalBooth) {
            // The subtitle is shown for 5 s. The third argument is passed straight to
            // ShowSubAndClose.
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "WrongBooth"), 5f, 1f);
        }

        // The first-sitting flag is cleared only once an original booth has been recorded, so a
        // sitting before that still counts as the first.
        if (GameManager.instance.dinerManager.playerSittingFirstTime && GameManager.instance.dinerManager.originalBooth != null) {
            GameManager.instance.dinerManager.playerSittingFirstTime = false;
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        // The waitress's seated reaction runs only until an order has been taken. It is started
        // after the reveal, on this component.
        if (!GameManager.instance.dinerManager.waitressOrderTaken) {
            StartCoroutine(GameManager.instance.dinerManager.waitress.PlayerSat());
        }

        // An unlocked player is shown "GetUp" and the prompt is cleared 5 s later, unless it has
        // changed by then. A locked player gets no prompt, and the waitress is sent back from the
        // kitchen instead.
        if (!GameManager.instance.dinerManager.playerLockedToSeat) {
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp"); ;
            StartCoroutine(HideControlsIn(5f, F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp")));
        } else {
            GameManager.instance.dinerManager.waitress.state = Waitress.State.ComeFromKitchen;
        }

        // Taking the order without having peed shows a reminder after every sitting, because no
        // other flag stops it.
        if (!GameManager.instance.dinerManager.playerPeed && GameManager.instance.dinerManager.waitressOrderTaken) {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "StillPee"), 5f, 1f);
        }

        // The waitress loses the "Clickable" tag while the player is seated. FadeToFPSDiner puts
        // it back once the screen has cleared.
        GameManager.instance.dinerManager.waitress.gameObject.tag = "Untagged";
    }
    #endregion

    #region Seat To Diner
    /// <summary>
    /// Stands the player up from the booth. The screen darkens over 1 s, the seated rig is swapped
    /// back to first-person at 1.5 s, the diner state and seats are restored, and after the reveal
    /// the waitress becomes clickable again.
    /// </summary>
    public IEnumerator FadeToFPSDiner() {
        // Hides the RV horn collider, as FadeToFPS does, even though this is the diner path.
        GameManager.instance.rVController.hornCollider.SetActive(false);
        inTransition = true;

        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(1.5f);
        // The rig is swapped only after the screen is black. The player is not moved, so
        // first-person play resumes from wherever playerFP was left.
        GameManager.instance.dinerManager.activeBooth.playerInSeat.SetActive(false);
        GameManager.instance.playerFP.gameObject.SetActive(true);
        GameManager.instance.dinerManager.dinerState = DinerManager.DinerState.PlayerInside;
        GameManager.instance.dinerManager.TurnOnSeats();

        // As when leaving the diner, a waitress still approaching before the order is taken falls
        // back to a random walk.
        if(!GameManager.instance.dinerManager.waitressOrderTaken && GameManager.instance.dinerManager.waitress.state == Waitress.State.ApproachPlayer) {
            GameManager.instance.dinerManager.waitress.StartRandomWalk();
        }

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        
        // The tag is restored last, after the screen is clear, so she cannot be clicked during the
        // transition.
        GameManager.instance.dinerManager.waitress.gameObject.tag = "Clickable";
    }
    #endregion

    #region Diner End Scene
    /// <summary>
    /// Pay-check beat in the diner. The screen darkens over 1 s, BadGuyHides runs at 0.75 s, the
    /// screen snaps opaque and clears from 1.5 s to 2.5 s, and the "AfterCheck" node starts at 2.5
    /// s.
    /// </summary>
    public IEnumerator FadePayCheck() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(0.75f);
        // This runs at 0.75 s, while the 1 s darkening tween is still running, not after it has
        // completed.
        GameManager.instance.dinerManager.BadGuyHides();

        yield return new WaitForSeconds(0.75f);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);
        yield return new WaitForSeconds(1f);
        // Dialogue starts in the same frame the image is switched off. The flag clears after that,
        // so the node's first frame still sees inTransition as true.
        StartDialogue("AfterCheck");
        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }

    /// <summary>
    /// Key handover, with the same 0.75 s, 1.5 s and 2.5 s timeline as FadePayCheck. The key UI is
    /// shown and the ranger's keys sound plays halfway through the darkening, and "RangerAfterKeys"
    /// starts once the screen is clear.
    /// </summary>
    public IEnumerator FadeTakeKeys() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(0.75f);

        // objectsParent is switched on along with the keys, so the keys are visible only if their
        // parent is active too.
        objectsParent.SetActive(true);
        keys.gameObject.SetActive(true);
        GameManager.instance.trailStartManager.parkRanger.keysAS.Play();

        yield return new WaitForSeconds(0.75f);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);
        yield return new WaitForSeconds(1f);
        StartDialogue("RangerAfterKeys");
        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }

    /// <summary>
    /// Flashlight handover, with the same timeline as FadePayCheck. TakeFlashLight runs at 0.75 s,
    /// and "RangerAfterFlashLight" starts once the screen is clear.
    /// </summary>
    public IEnumerator FadeTakeFlashLight() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(0.75f);

        GameManager.instance.itemPickUp.TakeFlashLight();

        yield return new WaitForSeconds(0.75f);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);
        yield return new WaitForSeconds(1f);
        StartDialogue("RangerAfterFlashLight");
        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }

    /// <summary>
    /// Supply handover, with the same timeline as FadePayCheck. At 0.75 s held items are dropped,
    /// the dialogue canvas is closed, the ranger's box is hidden with his animator state set to 1,
    /// and the box goes into the player's hand. "Seq6Billy2" starts at 2.5 s.
    /// </summary>
    public IEnumerator FadeTakeSupplies() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(0.75f);

        // DropAllItems runs before BoxHand, so the box takes an empty hand.
        GameManager.instance.itemPickUp.DropAllItems();
        // The canvas is closed here in the middle of the fade, and StartDialogue reopens it 1.75 s
        // later.
        GameManager.instance.uIManager.EndDialogue();
        GameManager.instance.watchTowerManager.parkRanger.takeSuppliesAS.Play();
        GameManager.instance.watchTowerManager.parkRanger.suppliesBox.SetActive(false);
        // Sets the animator's integer parameter "State" to 1. What that value selects is defined
        // in the animator controller.
        GameManager.instance.watchTowerManager.parkRanger.animator.SetInteger("State", 1);
        GameManager.instance.itemPickUp.BoxHand();

        yield return new WaitForSeconds(0.75f);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);
        yield return new WaitForSeconds(1f);
        StartDialogue("Seq6Billy2");
        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }
    #endregion

    #region FPS To Computer
    /// <summary>
    /// Does two jobs depending on onComputer. From the computer screen, it closes the computer UI
    /// and returns to the chair view. From first-person, it sits the player at the computer. Both
    /// paths then set the ambience level from the door state and run a 0.5 s darken and 0.5 s
    /// reveal.
    /// </summary>
    public IEnumerator FadeToComputer() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);

        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 0.5f);

        // ExitComputer is called at the start of the fade, while onComputer is still true. The
        // flag is cleared only after the 0.5 s wait.
        if (GameManager.instance.onComputer) {
            GameManager.instance.uIManager.computerManager.ExitComputer();
        }

        yield return new WaitForSeconds(0.5f);

        computerManager.computerBackgroundAS.Stop();

        // On this branch the player stays seated, with the moving camera still on: only the screen
        // UI is closed, the crosshair comes back and the cursor is hidden.
        if (GameManager.instance.onComputer) {
            GameManager.instance.onComputer = false;

            computerUI.gameObject.SetActive(false);
            crosshairParent.SetActive(true);
            GameManager.instance.HideCursor();

            GameManager.instance.watchTowerManager.movingCam.enabled = true;
        } else {
            // Coming from first-person: the camera motion and FOV zoom are turned on and the
            // walking rig is swapped for the seated rig.
            GameManager.instance.watchTowerManager.movingCam.enabled = true;
            GameManager.instance.watchTowerManager.fovZoom.enabled = true;
            GameManager.instance.playerFP.gameObject.SetActive(false);
            GameManager.instance.watchTowerManager.playerOnComputer.SetActive(true);
        }

        // Restores ambience from the watchtower's inside or outside level, undoing the -80 set
        // when the computer UI opens. The level depends on whether the door is currently open.
        if (GameManager.instance.watchTowerManager.isDoorOpen) {
            GameManager.instance.audioMixer.SetFloat("Ambience", GameManager.instance.watchTowerManager.ambienceLevelOutside);
        } else {
            GameManager.instance.audioMixer.SetFloat("Ambience", GameManager.instance.watchTowerManager.ambienceLevelInside);
        }

        // "GetUp" is set before the reveal, so the prompt is already there when the screen clears.
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp");

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 0.5f);

        GameManager.instance.HideCursor();

        yield return new WaitForSeconds(0.5f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        // One second after the screen has cleared, this checks for the first-visit subtitle. That
        // subtitle is shown once only, during Seq1, for 7 s.
        yield return new WaitForSeconds(1f);

        // The first-visit subtitle appears 1 s after the reveal, once only, and only during Seq1.
        if(GameManager.instance.watchTowerManager.computerFirstTime && GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq1) {
            GameManager.instance.watchTowerManager.computerFirstTime = false;

            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq1Radio"), 7f);
        }
    }
    #endregion

    #region To Computer UI
    /// <summary>
    /// Moves from the chair view onto the computer screen. The screen darkens over 0.5 s. At 0.5 s
    /// the UI opens, the background sound starts, onComputer is set, ambience drops to -80 and
    /// getting up is allowed. The screen clears by 1.0 s, then the first boot and a stopped camera
    /// follow.
    /// </summary>
    public IEnumerator FadeToComputerUI() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);

        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 0.5f);

        yield return new WaitForSeconds(0.5f);

        // computerUI is shown before onComputer is set. Both happen in the same frame, behind an
        // opaque screen.
        computerUI.gameObject.SetActive(true);

        if (!computerManager.computerBackgroundAS.isPlaying) {
            computerManager.computerBackgroundAS.Play();
        }

        // FadeToComputer branches on this flag later, so setting it here makes the next call take
        // the exit path.
        GameManager.instance.onComputer = true;

        crosshairParent.SetActive(false);
        GameManager.instance.uIManager.computerManager.screen.SetActive(true);

        // CursorSet runs after the screen object is active, in the same frame.
        GameManager.instance.uIManager.computerManager.CursorSet();

        // Ambience is muted while the screen is up. FadeToComputer restores it from the inside or
        // outside level.
        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);

        // Allows leaving the computer as soon as the UI is open, even while the screen is still
        // clearing.
        computerManager.canGetup = true;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 0.5f);


        yield return new WaitForSeconds(0.5f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        // BootUp runs as a coroutine on this component, so its lifetime is tied to this UIManager,
        // and it runs only until bootUpDone is set.
        if (!GameManager.instance.uIManager.computerManager.bootUpDone) {
            StartCoroutine(GameManager.instance.uIManager.computerManager.BootUp());
        }

        // The moving camera is stopped only after the reveal, so it still moves while the screen
        // clears.
        GameManager.instance.watchTowerManager.movingCam.enabled = false;
    }

    /// <summary>
    /// Goes straight from first-person to the computer screen. It combines the rig swap from
    /// FadeToComputer with the UI opening from FadeToComputerUI in one 0.5 s darken and reveal, and
    /// also clears the control prompt.
    /// </summary>
    public IEnumerator FadeDirectlyToComputerUI() {

        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);

        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 0.5f);

        yield return new WaitForSeconds(0.5f);

        // Swaps the walking rig for the seated rig in the same frame the UI opens, so the chair
        // view is never shown on its own.
        GameManager.instance.playerFP.gameObject.SetActive(false);
        GameManager.instance.watchTowerManager.playerOnComputer.SetActive(true);
        computerUI.gameObject.SetActive(true);

        if (!computerManager.computerBackgroundAS.isPlaying) {
            computerManager.computerBackgroundAS.Play();
        }

        GameManager.instance.onComputer = true;

        crosshairParent.SetActive(false);
        GameManager.instance.uIManager.computerManager.screen.SetActive(true);

        GameManager.instance.uIManager.computerManager.CursorSet();

        GameManager.instance.audioMixer.SetFloat("Ambience", -80f);

        // The prompt is cleared because FadeToComputer, which sets "GetUp", is skipped on this
        // path.
        GameManager.instance.uIManager.controlsText.text = "";

        computerManager.canGetup = true;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 0.5f);

        // Waits 1 s after starting a 0.5 s reveal, so the image is switched off 0.5 s after it is
        // already clear.
        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        if (!GameManager.instance.uIManager.computerManager.bootUpDone) {
            StartCoroutine(GameManager.instance.uIManager.computerManager.BootUp());
        }

        GameManager.instance.watchTowerManager.movingCam.enabled = false;
    }
    #endregion

    #region Computer To FPS
    /// <summary>
    /// Stands up from the chair into first-person play. The screen darkens over 0.5 s, the rigs are
    /// swapped at 0.5 s, the screen clears over 0.5 s, and the state becomes Inside at 1.0 s.
    /// </summary>
    public IEnumerator FadeToFPSTower() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 0.5f);

        yield return new WaitForSeconds(0.5f);

        // The walking rig and its controller are enabled before the seated rig is disabled, all in
        // one frame.
        GameManager.instance.playerFP.gameObject.SetActive(true);
        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.watchTowerManager.playerOnComputer.SetActive(false);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 0.5f);

        yield return new WaitForSeconds(0.5f);

        // State changes only after the screen is clear, so the state stays as it was during the
        // reveal.
        GameManager.instance.watchTowerManager.state = WatchTowerManager.State.Inside;
        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }
    #endregion

    #region Jumpscare
    /// <summary>
    /// Pulls the player off the computer for the sequence 8 jumpscare, using faster 0.2 s tweens.
    /// The branch depends on whether the player is on the chair or inside the computer UI. Any
    /// other state does nothing.
    /// </summary>
    public IEnumerator FadeFromComputerForJumpscare() {
        if (GameManager.instance.watchTowerManager.state == WatchTowerManager.State.OnChair) {
            inTransition = true;
            transitionImage.gameObject.SetActive(true);
            transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
            transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
            // Darkening takes 0.2 s, but the swap waits 0.5 s, so the screen sits black for about
            // 0.3 s first.
            transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 0.2f);

            // From the chair, only the rigs are swapped. The computer UI and cursor are left as
            // they are.
            yield return new WaitForSeconds(0.5f);

            GameManager.instance.playerFP.gameObject.SetActive(true);
            GameManager.instance.watchTowerManager.playerOnComputer.SetActive(false);

            transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
            transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 0.2f);

            yield return new WaitForSeconds(0.2f);


            // The jumpscare is set up 0.2 s into the reveal, when the 0.2 s tween has just
            // finished, so it starts on a clear screen. inTransition is still true for another 0.2
            // s.
            GameManager.instance.watchTowerManager.Seq8JumpscareInitialize();

            yield return new WaitForSeconds(0.2f);

            transitionImage.gameObject.SetActive(false);
            inTransition = false;
        } else if(GameManager.instance.watchTowerManager.state == WatchTowerManager.State.InComputer) {
            inTransition = true;
            transitionImage.gameObject.SetActive(true);
            transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
            transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
            transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 0.2f);

            // ExitComputer is called while still black-fading, as in FadeToComputer, before
            // onComputer is cleared.
            if (GameManager.instance.onComputer) {
                GameManager.instance.uIManager.computerManager.ExitComputer();
            }

            yield return new WaitForSeconds(0.5f);

            GameManager.instance.onComputer = false;

            computerUI.gameObject.SetActive(false);
            crosshairParent.SetActive(true);
            GameManager.instance.HideCursor();


            GameManager.instance.playerFP.gameObject.SetActive(true);
            GameManager.instance.watchTowerManager.playerOnComputer.SetActive(false);

            transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
            transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 0.2f);

            yield return new WaitForSeconds(0.2f);

            GameManager.instance.watchTowerManager.Seq8JumpscareInitialize();

            yield return new WaitForSeconds(0.2f);

            transitionImage.gameObject.SetActive(false);
            inTransition = false;
        }
    }
    #endregion

    #region Start Generator
    /// <summary>
    /// Generator start. Movement is frozen, the screen darkens over 1 s, the generator and
    /// floodlights come on at 0.725 s, and the screen clears from 1.45 s. Timeline: image off at
    /// 2.55 s, and in Seq7 a "PeeCold" subtitle at 4.55 s.
    /// </summary>
    public IEnumerator FadeStartGenerator() {
        inTransition = true;
        // The controller is turned off in the first frame, so the player cannot walk away during
        // the fade.
        GameManager.instance.firstPersonController.enabled = false;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);
        yield return new WaitForSeconds(.725f);

        // StartGenerator runs as its own coroutine and is not awaited. PowerBack and
        // FloodLightsBackOn run right after it in the same frame.
        StartCoroutine(GameManager.instance.watchTowerManager.StartGenerator());
        // PowerBack is called only in Seq7. The floodlights come back in every sequence.
        if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq7) {
            GameManager.instance.watchTowerManager.PowerBack();
        }
        GameManager.instance.watchTowerManager.FloodLightsBackOn();
        yield return new WaitForSeconds(.725f);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        // Movement is restored as the reveal starts, not after it.
        GameManager.instance.firstPersonController.enabled = true;

        yield return new WaitForSeconds(1.1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        // The subtitle check runs 2 s after the image is switched off, reading seq as it is at
        // that moment.
        yield return new WaitForSeconds(2f);

        if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq7) {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "PeeCold"), 5f);
        }
    }
    #endregion

    #region To Sleeping
    /// <summary>
    /// Sleep transition into the next sequence. The screen darkens over 1 s while that sequence's
    /// audio sources are stopped. After 3.5 s, seq is set and the matching fade-in intro starts.
    /// Only 2, 3, 5, 6 and 7 are handled; any other value leaves the screen black with inTransition
    /// set and no intro started.
    /// </summary>
    public IEnumerator FadeToSleep(int nextSeq) {
        inTransition = true;
        GameManager.instance.firstPersonController.enabled = false;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);



        // The audio is stopped on the first frame, not at the end of the fade. Each value stops
        // only its own sequence's audio sources.
        if (nextSeq == 2) {
            GameManager.instance.watchTowerManager.StopAllSeq2AudioSources();
        } else if(nextSeq == 3) {
            GameManager.instance.watchTowerManager.StopAllSeq3AudioSources();
        } else if (nextSeq == 5) {
            GameManager.instance.watchTowerManager.StopAllSeq5AudioSources();
        } else if (nextSeq == 6) {
            GameManager.instance.watchTowerManager.StopAllSeq6AudioSources();
        } else if (nextSeq == 7) {
            GameManager.instance.watchTowerManager.StopAllSeq7AudioSources();
        }

        // Two waits in a row add up to 3.5 s of black after the 1 s fade: 1.5 s, then 2 s.
        yield return new WaitForSeconds(1.5f);
        yield return new WaitForSeconds(2f);

        // seq is set before the intro coroutine starts, because the intros read it.
        // FadeInWithIntro5 enables its bed camera only when seq is Seq5.
        if (nextSeq == 2) {
            GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq2;
            StartCoroutine(FadeInWithIntro2());
        } else if (nextSeq == 3) {
            GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq3;
            StartCoroutine(FadeInWithIntro3());
        } else if (nextSeq == 5) {
            GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq5;
            StartCoroutine(FadeInWithIntro5());
        } else if (nextSeq == 6) {
            GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq6;
            StartCoroutine(FadeInWithIntro6());
        } else if (nextSeq == 7) {
            GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq7;
            StartCoroutine(FadeInWithIntro7());
        }
    }
    #endregion

    #region Seq7 To Seq8
    /// <summary>
    /// Ends sequence 7 with a slow 2.5 s fade to black, stops its audio at the start, sets seq to
    /// Seq8 and chains into FadeInWithIntro8. inTransition is never cleared here; FadeInWithIntro8
    /// clears it.
    /// </summary>
    public IEnumerator FadeOutSeq7() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        // 2.5 s is both the tween length and the wait, so the next intro starts exactly when the
        // screen reaches full black.
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 2.5f);

        GameManager.instance.watchTowerManager.StopAllSeq7AudioSources();

        yield return new WaitForSeconds(2.5f);

        // seq is set before the intro starts, as in FadeToSleep.
        GameManager.instance.watchTowerManager.seq = WatchTowerManager.Seq.Seq8;
        StartCoroutine(FadeInWithIntro8());
    }
    #endregion

    #region Out Of Bed
    /// <summary>
    /// Gets out of bed into first-person. The screen darkens over 1 s, the walking rig comes on at
    /// 1 s and the bed rig for the current sequence is hidden, the state becomes Inside at 1.5 s,
    /// the screen clears by 2.5 s, and Seq2 shows the pee subtitle at 3.5 s.
    /// </summary>
    public IEnumerator FadeToFPSFromBed() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(1f);

        GameManager.instance.playerFP.gameObject.SetActive(true);
        GameManager.instance.firstPersonController.enabled = true;

        // Seq2 and Seq8 share playerInBed. Seq5 uses its own playerInBedSeq5 and also makes the
        // cultist stand up. Other sequences hide no bed rig.
        if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq2 || GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq8) {
            GameManager.instance.watchTowerManager.playerInBed.SetActive(false);
        } else if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq5) {
            GameManager.instance.watchTowerManager.playerInBedSeq5.SetActive(false);
            GameManager.instance.watchTowerManager.cultist.StandUp();
        }

        yield return new WaitForSeconds(0.5f);

        // State changes while the screen is still opaque, before the reveal tween starts.
        GameManager.instance.watchTowerManager.state = WatchTowerManager.State.Inside;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        // ShowPeeSub starts 1 s after the screen is clear, as a coroutine on this component. A
        // further 1 s wait then follows before this coroutine ends.
        yield return new WaitForSeconds(1f);

        if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq2) {
            StartCoroutine(GameManager.instance.watchTowerManager.ShowPeeSub());
        }

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Lies down in bed to eat. At 1.5 s the walking rig is swapped for the eating-in-bed rig, the
    /// state becomes InBed, and the casserole is parented under casseroleParent. The screen then
    /// clears, and "GetUp" is shown.
    /// </summary>
    public IEnumerator FadeFromFpsToEatingInBed() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(1.5f);
        GameManager.instance.playerFP.gameObject.SetActive(false);
        GameManager.instance.firstPersonController.enabled = false;
        GameManager.instance.watchTowerManager.playerInBedEating.SetActive(true);
        GameManager.instance.watchTowerManager.state = WatchTowerManager.State.InBed;

        // Eating stops before the dish is moved, so casserole code is not eating while it is
        // reparented.
        GameManager.instance.watchTowerManager.casserole.isEating = false;
        // After reparenting, the local position and rotation are zeroed, so the dish sits exactly
        // on casseroleParent's origin and orientation, wherever it was held before.
        GameManager.instance.watchTowerManager.casserole.transform.parent = GameManager.instance.watchTowerManager.casseroleParent;
        GameManager.instance.watchTowerManager.casserole.transform.localPosition = Vector3.zero;
        GameManager.instance.watchTowerManager.casserole.transform.localEulerAngles = Vector3.zero;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp"); ;
    }

    /// <summary>
    /// Gets out of bed after eating. This reverses FadeFromFpsToEatingInBed: at 1.5 s the walking
    /// rig returns, the eating rig is hidden, the state becomes Inside and the casserole goes back
    /// into the player's hand.
    /// </summary>
    public IEnumerator FadeToFPSFromBedEating() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(1.5f);

        GameManager.instance.playerFP.gameObject.SetActive(true);
        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.watchTowerManager.playerInBedEating.SetActive(false);
        GameManager.instance.watchTowerManager.state = WatchTowerManager.State.Inside;
        // The casserole returns to the hand only after the walking rig has been activated in the
        // same frame.
        GameManager.instance.itemPickUp.CasseroleBackInHand();

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }

    /// <summary>
    /// Hides under the bed. At 1.5 s the microphone UI is shown, the walking rig is swapped for the
    /// under-bed rig and the state becomes UnderBed. The screen then clears, and "GetUp" is shown.
    /// </summary>
    public IEnumerator FadeFromFpsToUnderBed() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(1.5f);

        // The microphone UI comes on first, in the same opaque frame as the rig swap.
        microphoneUI.SetActive(true);
        GameManager.instance.playerFP.gameObject.SetActive(false);
        GameManager.instance.firstPersonController.enabled = false;
        GameManager.instance.watchTowerManager.playerUnderBed.SetActive(true);
        GameManager.instance.watchTowerManager.state = WatchTowerManager.State.UnderBed;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "GetUp"); ;
    }

    /// <summary>
    /// Comes out from under the bed. This reverses FadeFromFpsToUnderBed, and then in Seq8 warns
    /// the player once the cultist has reached its mark.
    /// </summary>
    public IEnumerator FadeToFPSFromUnderBed() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        yield return new WaitForSeconds(1.5f);

        microphoneUI.SetActive(false);
        GameManager.instance.playerFP.gameObject.SetActive(true);
        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.watchTowerManager.playerUnderBed.SetActive(false);
        GameManager.instance.watchTowerManager.state = WatchTowerManager.State.Inside;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        // The check runs after the screen is clear. ShowSubAndClose is called with only the text,
        // so its duration comes from that method's default.
        if(GameManager.instance.watchTowerManager.seq == WatchTowerManager.Seq.Seq8 && GameManager.instance.watchTowerManager.cultistSeq8.isAtX) {
            GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "Seq8MakeARun"));
        }
    }
    #endregion

    #region Peeing
    /// <summary>
    /// Enters peeing mode. The prompt is cleared at the start, and at 1.5 s the walking rig is
    /// swapped for the pee rig while peeTri and badGuy are shown and inPeeMode is set. After the
    /// reveal, "ClickToPee" is shown.
    /// </summary>
    public IEnumerator FadeToPee() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        // The prompt is cleared at the first frame, so no stale control hint shows over the fade.
        GameManager.instance.uIManager.controlsText.text = "";

        yield return new WaitForSeconds(1.5f);

        GameManager.instance.playerFP.gameObject.SetActive(false);
        GameManager.instance.watchTowerManager.playerPee.SetActive(true);
        GameManager.instance.watchTowerManager.peeTri.gameObject.SetActive(true);
        // badGuy is switched on here, behind the opaque screen, so the player first sees it when
        // the screen clears.
        GameManager.instance.watchTowerManager.badGuy.gameObject.SetActive(true);
        GameManager.instance.watchTowerManager.inPeeMode = true;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        // The new prompt is set only once the screen is clear.
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "ClickToPee"); ;
    }

    /// <summary>
    /// Leaves peeing mode. At 1.5 s the walking rig comes back, and the pee rig and peeTri are
    /// hidden with inPeeMode cleared. After the reveal, "SpacePee" is shown unless peed is already
    /// set.
    /// </summary>
    public IEnumerator FadeToFPSFromPee() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        GameManager.instance.uIManager.controlsText.text = "";

        yield return new WaitForSeconds(1.5f);

        GameManager.instance.playerFP.gameObject.SetActive(true);
        GameManager.instance.watchTowerManager.playerPee.SetActive(false);
        GameManager.instance.watchTowerManager.peeTri.gameObject.SetActive(false);
        // Only the objects that FadeToPee showed are turned off here, except badGuy, which this
        // method leaves as it is.
        GameManager.instance.watchTowerManager.inPeeMode = false;

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        // If peed is set, the prompt stays empty.
        if(!GameManager.instance.watchTowerManager.peed) {
            GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "SpacePee");
        }
    }
    #endregion

    #region Viewfinder
    /// <summary>
    /// Raises the picture-mode camera. At 1.5 s the picture camera and viewfinder UI are shown, the
    /// coffee rig and crosshair are hidden, and after the reveal the "Zoom" prompt appears and
    /// isConversing is raised.
    /// </summary>
    public IEnumerator FadeToViewFinder() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        GameManager.instance.uIManager.controlsText.text = "";

        yield return new WaitForSeconds(1.5f);

        // The picture camera comes on before the coffee rig goes off, in the same opaque frame.
        GameManager.instance.watchTowerManager.pictureMode.cameraParent.SetActive(true);

        GameManager.instance.watchTowerManager.playerCoffee.SetActive(false);

        viewFinderParent.SetActive(true);
        viewFinder.SetActive(true); ;
        crosshairParent.SetActive(false);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Zoom");

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        // isConversing stays set while the viewfinder is up, and FadeFromViewFinder clears it. It
        // is raised only after the screen is clear.
        GameManager.instance.isConversing = true;
    }

    /// <summary>
    /// Lowers the picture-mode camera back to the coffee rig. This reverses FadeToViewFinder, turns
    /// viewFinderParent off, and after the reveal clears isConversing and shows the "Sip" prompt.
    /// </summary>
    public IEnumerator FadeFromViewFinder() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        GameManager.instance.uIManager.controlsText.text = "";

        yield return new WaitForSeconds(1.5f);

        GameManager.instance.watchTowerManager.pictureMode.cameraParent.SetActive(false);

        GameManager.instance.watchTowerManager.playerCoffee.SetActive(true);

        viewFinderParent.SetActive(false);

        crosshairParent.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        // Clears the flag FadeToViewFinder raised, once the screen is clear.
        GameManager.instance.isConversing = false;

        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Sip");
    }

    /// <summary>
    /// Puts down the coffee and returns to walking. At 1.5 s the controller and its object are
    /// enabled and the coffee rig is hidden; after the reveal isConversing is cleared.
    /// </summary>
    public IEnumerator FadeToFPSCoffee() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        GameManager.instance.uIManager.controlsText.text = "";

        yield return new WaitForSeconds(1.5f);

        // The controller component is enabled before its object is activated. Both happen in the
        // same frame.
        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.firstPersonController.gameObject.SetActive(true);
        GameManager.instance.watchTowerManager.playerCoffee.SetActive(false);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;
    }
    #endregion

    #region MountOnChair
    /// <summary>
    /// Mounts the sequence 8 picture camera. At 1.5 s the walking controller is turned off,
    /// seq8PictureMode's camera and inPictureMode are on, the viewfinder UI is shown and the
    /// crosshair hidden. Unlike FadeToViewFinder, isConversing ends up cleared.
    /// </summary>
    public IEnumerator FadeToMount() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        GameManager.instance.uIManager.controlsText.text = "";

        yield return new WaitForSeconds(1.5f);

        GameManager.instance.firstPersonController.enabled = false;
        GameManager.instance.firstPersonController.gameObject.SetActive(false);
        // The camera object comes on before inPictureMode is set, in the same frame.
        GameManager.instance.watchTowerManager.seq8PictureMode.cameraParent.SetActive(true);
        GameManager.instance.watchTowerManager.seq8PictureMode.inPictureMode = true;
        viewFinderParent.SetActive(true);
        viewFinder.SetActive(true); ;
        crosshairParent.SetActive(false);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        // Clears isConversing after the screen is clear, leaving picture mode without that flag.
        GameManager.instance.isConversing = false;
    }

    /// <summary>
    /// Dismounts the sequence 8 picture camera. The screen darkens over 0.7 s and, at 1 s, walking
    /// is restored and the picture mode and viewfinder are turned off. deadGuy is hidden during the
    /// 1 s reveal if it still exists.
    /// </summary>
    public IEnumerator FadeBackFromMount() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        // A 0.7 s tween followed by a 1 s wait keeps the screen black for 0.3 s before the swap.
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 0.7f);

        GameManager.instance.uIManager.controlsText.text = "";

        yield return new WaitForSeconds(1f);

        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.firstPersonController.gameObject.SetActive(true);
        GameManager.instance.watchTowerManager.seq8PictureMode.cameraParent.SetActive(false);
        GameManager.instance.watchTowerManager.seq8PictureMode.inPictureMode = false;
        viewFinderParent.SetActive(false);
        viewFinder.SetActive(false); ;
        crosshairParent.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        // The null check means a deadGuy that is missing or destroyed is skipped. A destroyed
        // Unity object compares equal to null.
        if(GameManager.instance.watchTowerManager.deadGuy != null) {
            GameManager.instance.watchTowerManager.deadGuy.SetActive(false);
        }
        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;
    }

    /// <summary>
    /// Leaves the sequence 8 viewfinder without the mount. At 1.5 s the picture camera is turned
    /// off, walking is restored, the viewfinder UI is hidden and the crosshair shown. After the
    /// reveal isConversing is cleared and "Sip" is shown.
    /// </summary>
    public IEnumerator FadeFromViewFinderSeq8() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        GameManager.instance.uIManager.controlsText.text = "";

        yield return new WaitForSeconds(1.5f);

        GameManager.instance.watchTowerManager.seq8PictureMode.cameraParent.SetActive(false);

        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.firstPersonController.gameObject.SetActive(true);

        viewFinderParent.SetActive(false);

        crosshairParent.SetActive(true);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
        GameManager.instance.isConversing = false;

        // Uses the same "Sip" prompt that FadeFromViewFinder shows.
        GameManager.instance.uIManager.controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", "Sip"); ;
    }
    #endregion

    #region Campfire
    /// <summary>
    /// Fills the pot at the water. Movement is frozen, the screen darkens over 1 s, the pot is
    /// filled and its sound played at 0.725 s, the screen clears from 1.45 s and movement returns
    /// then, and the image is switched off at 2.45 s.
    /// </summary>
    public IEnumerator FadeGetWater() {
        inTransition = true;
        // The controller is turned off in the first frame and turned back on as the reveal begins.
        GameManager.instance.firstPersonController.enabled = false;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);
        yield return new WaitForSeconds(.725f);

        GameManager.instance.campfireManager.waterPot.water.SetActive(true);
        GameManager.instance.campfireManager.waterPot.isfilled = true;
        GameManager.instance.campfireManager.waterPot.bucketFillAS.Play();
        // The water colliders are hidden once the pot is filled, so the fill cannot be triggered
        // again.
        GameManager.instance.campfireManager.waterColliderParent.SetActive(false);

        GameManager.instance.campfireManager.fixBucket = true;
        // bucketX records the pot's current X euler angle at fill time, alongside fixBucket, for
        // campfireManager to use.
        GameManager.instance.campfireManager.bucketX = GameManager.instance.campfireManager.waterPot.transform.eulerAngles.x;
        yield return new WaitForSeconds(.725f);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        GameManager.instance.firstPersonController.enabled = true;

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }

    /// <summary>
    /// Puts out the fire. Timeline: the splash plays and the water and fire light go out at 0.725
    /// s; the sizzle plays, the fire and smoke stop and the fire-out smoke starts at 1.725 s; the
    /// screen clears from 2.725 s and the image is switched off at 3.725 s.
    /// </summary>
    public IEnumerator FadePutoutFire() {
        inTransition = true;
        GameManager.instance.firstPersonController.enabled = false;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);
        yield return new WaitForSeconds(.725f);

        // Plays at 0.725 s, before the 1 s darkening tween has finished.
        GameManager.instance.campfireManager.WaterSplashAS.Play();

        GameManager.instance.campfireManager.waterPot.isfilled = false;
        GameManager.instance.campfireManager.waterPot.water.SetActive(false);
        GameManager.instance.campfireManager.fireLight.SetActive(false);

        // A full 1 s wait after the splash, so the sizzle and fire-out changes happen once the
        // screen has reached full black.
        yield return new WaitForSeconds(1f);

        GameManager.instance.campfireManager.fireSizzleAS.Play();
        GameManager.instance.campfireManager.fire.Stop();
        GameManager.instance.campfireManager.smoke.Stop();
        // smokeFireOut is activated before Play, so it runs on an active object.
        GameManager.instance.campfireManager.smokeFireOut.gameObject.SetActive(true);
        GameManager.instance.campfireManager.smokeFireOut.Play();

        // The fire-out smoke runs for 1 s behind the black screen before the reveal.
        yield return new WaitForSeconds(1f);

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        GameManager.instance.firstPersonController.enabled = true;

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;

        yield return new WaitForSeconds(1f);
    }
    #endregion

    #region Binoculars
    /// <summary>
    /// Lowers the binoculars. At 1.5 s the walking rig comes back, the binocular rig is hidden and
    /// the binoculars go into the first-person hand. The screen then clears.
    /// </summary>
    public IEnumerator FadeToFPSFromBino() {
        inTransition = true;
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        GameManager.instance.uIManager.controlsText.text = "";

        yield return new WaitForSeconds(1.5f);

        GameManager.instance.playerFP.gameObject.SetActive(true);
        GameManager.instance.firstPersonController.enabled = true;
        GameManager.instance.watchTowerManager.playerBino.SetActive(false);
        // BinoInHandFps runs after the walking rig is activated, in the same frame.
        GameManager.instance.itemPickUp.BinoInHandFps();

        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f), 1f);

        yield return new WaitForSeconds(1f);

        transitionImage.gameObject.SetActive(false);
        inTransition = false;
    }
    #endregion

    #region Sorry
    /// <summary>
    /// Ending used after a "went back" choice. This fade does not touch inTransition. The screen
    /// darkens over 1 s while the "Game" mixer parameter drops to -80 at once, the "WentBack"
    /// subtitle shows at 1.5 s for 5 s, and the main menu loads at 7.5 s with the screen still
    /// black.
    /// </summary>
    public IEnumerator WentBackFade() {
        transitionImage.gameObject.SetActive(true);
        transitionImage.color = new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 0f);
        transitionImage.DOColor(new Color(transitionImage.color.r, transitionImage.color.g, transitionImage.color.b, 1f), 1f);

        GameManager.instance.audioMixer.SetFloat("Game", -80f);
        yield return new WaitForSeconds(1.5f);
        GameManager.instance.subtitle.ShowSubAndClose(F2FLocalizedText.GetLocalizedText("ep4_subs", "WentBack"), 5f);

        // The 6 s wait outlasts the 5 s subtitle by 1 s before the scene loads.
        yield return new WaitForSeconds(6f);

        GameManager.instance.LoadScene("Main Menu");
    }
    #endregion

    #region Utility
    /// <summary>
    /// Starts _ShowEscText on this component. Callers outside a coroutine can use it.
    /// </summary>
    public void ShowEscText() {
        StartCoroutine(_ShowEscText());
    }

    /// <summary>
    /// Shows escText 1 s after the call and hides it 2 s later, 3 s after the call. Calling again
    /// while one is pending starts a second timer, and the earlier timer's hide can cut the later
    /// one short.
    /// </summary>
    private IEnumerator _ShowEscText() {
        yield return new WaitForSeconds(1f);
        escText.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        escText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts a Yarn node on this component. FadePayCheck, FadeTakeKeys, FadeTakeFlashLight and
    /// FadeTakeSupplies use it once their screen is clear.
    /// </summary>
    public void StartDialogue(string node) {
        StartCoroutine(Dialogue(node));
    }

    /// <summary>
    /// Shows the dialogue canvas, waits for the next physics step, clears the control prompt, then
    /// restarts the runner on the given node.
    /// </summary>
    private IEnumerator Dialogue(string node) {
        dialogueCanvas.gameObject.SetActive(true);
        // The canvas is activated one fixed-update step before the runner starts, so the canvas is
        // enabled a step before its first line.
        yield return new WaitForFixedUpdate();
        controlsText.text = "";
        // Any dialogue the runner is running is stopped before the new node starts, so a node
        // started from a fade replaces whatever was running.
        GameManager.instance.uIManager.dialogueRunner.Stop();
        GameManager.instance.uIManager.dialogueRunner.StartDialogue(node);
    }

    /// <summary>
    /// Only hides the canvas; the runner itself is not stopped here.
    /// </summary>
    public void EndDialogue() {
        dialogueCanvas.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the control prompt after duration seconds, but only if it still reads check. For
    /// example, FadeToDinerSeat passes 5 s and "GetUp"; if another prompt replaced "GetUp" in that
    /// time, the new prompt is left alone.
    /// </summary>
    public IEnumerator HideControlsIn(float duration, string check) {
        yield return new WaitForSeconds(duration);
        if(GameManager.instance.uIManager.controlsText.text == check) {
            GameManager.instance.uIManager.controlsText.text = "";
        }
    }

    /// <summary>
    /// Exposed to Yarn scripts as the "SetupName" command. It shows the radio name panel with the
    /// name upper-cased, so "ranger" is shown as "RANGER".
    /// </summary>
    [YarnCommand("SetupName")]
    public void SetupName(string name) {
        radioNameParent.SetActive(true);
        // ToUpper uses the current culture's casing rules.
        radioName.text = name.ToUpper();
    }

    [YarnCommand("HideName")]
    public void HideName() {
        radioNameParent.SetActive(false);
    }

    /// <summary>
    /// Exposed to Yarn as "HideTitle". It hides npcRadioName, a separate object from the
    /// radioNameParent that HideName hides.
    /// </summary>
    [YarnCommand("HideTitle")]
    public void HideTitle() {
        npcRadioName.SetActive(false);
    }

    /// <summary>
    /// Looks the key up in the "ep4_controls" localization table and shows it as the control
    /// prompt, replacing any prompt already shown.
    /// </summary>
    public void ShowControl(string key) {
        controlsText.text = F2FLocalizedText.GetLocalizedText("ep4_controls", key);
    }
    #endregion
}
