using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoController : MonoBehaviour
{
	public VideoPlayer videoPlayer;
	public Slider videoSlider;
	public Slider volumeSlider;
	public bool videoOpen;
	public bool videoValueChanged;
	bool videoSilderValueChanging;

	public RawImage videoImage;

	public Image playVideo;
	public Sprite playClicked, playNotClicked;
	public Image pauseVideoButton;
	public Sprite pauseClicked, pauseNotClicked;
	public Image stopVideoButton;
	public Sprite stopClicked, stopNotClicked;

	/// <summary>
	/// The slider follows playback only while the video is open and the slider is not held.
	/// Otherwise, dragging it would be overwritten every frame.
	/// </summary>
	public void Update()
	{
		if(videoOpen == true && videoSilderValueChanging == false && videoPlayer.frameCount > 0)
		{
			// Playback is shown as a fraction from 0 to 1. For example, frame 300 of 1200 gives
			// 0.25.
			videoSlider.value = (float)videoPlayer.frame / videoPlayer.frameCount; // fix so that slider value not moves when clicked down
		}
	}

	public void VideoValueChanged()
	{
		StartCoroutine(VideoValueChangedWaitForFullLoad());
	}

	/// <summary>
	/// A value the player chose seeks there; the value Update writes from playback matches the
	/// current frame and seeks nowhere. Playback tracking is paused for one frame while playback
	/// resumes, so Update does not write a stale frame into the slider mid-change.
	/// </summary>
	IEnumerator VideoValueChangedWaitForFullLoad()
	{
		videoOpen = false;
		float Value = videoSlider.value;
		float FrameCount = videoPlayer.frameCount;
		if (Value != (float)videoPlayer.frame / videoPlayer.frameCount)
		{
			videoPlayer.SeekToFraction(Value);
		}
		videoSlider.value = (float)videoPlayer.frame / videoPlayer.frameCount;
		if(!videoPlayer.isPlaying)
        {
			videoPlayer.Play();
        }  
		yield return new WaitForEndOfFrame();
		videoOpen = true;
	}
	public void VideoSliderDown() // slider mouse click
	{
		videoSilderValueChanging = true;
		// Playback pauses while dragging so the frame stays put until release.
		videoPlayer.Pause();
		print("slider down");
	}
	public void VideoSliderUp() // slider mouse click up
	{
		// The slider fraction maps back to a frame number, rounded up.
		videoPlayer.SeekToFraction(videoSlider.value);
		videoPlayer.Play();
		videoSilderValueChanging = false;
		print("slider up");
	}

	public void ChangeVideoVolume()
	{
		// Sets only audio track 0. This assumes the player's audio output mode is Direct.
		videoPlayer.SetDirectAudioVolume(0, volumeSlider.value);
	}

	public void StartVideo()
    {
		PlayVideo();
		videoOpen = true;
		videoImage.color = Color.white;
		playVideo.sprite = playClicked;
		stopVideoButton.sprite = stopNotClicked;
		pauseVideoButton.sprite = pauseNotClicked;


	}
	public void PlayVideo()
    {
		videoPlayer.Play();
		videoImage.color = Color.white;
		playVideo.sprite = playClicked;
		stopVideoButton.sprite = stopNotClicked;
		pauseVideoButton.sprite = pauseNotClicked;
		videoOpen = true;
	}
	public void PauseVideo()
	{
		videoPlayer.Pause();
		playVideo.sprite = playNotClicked;
		stopVideoButton.sprite = stopNotClicked;
		pauseVideoButton.sprite = pauseClicked;
	}
	public void StopVideo()
	{
		// The image is blacked out and the slider reset to 0 because Stop rewinds the video.
		// videoOpen is cleared so Update stops driving the slider.
		videoPlayer.Stop();
		videoOpen = false;
		videoImage.color = Color.black;
		playVideo.sprite = playNotClicked;
		stopVideoButton.sprite = stopClicked;
		pauseVideoButton.sprite = pauseNotClicked;
		videoSlider.value = 0;
	}
}
