using UnityEngine;

/// <summary>
/// Records the first microphone in a loop and exposes the peak squared sample of the latest 128
/// samples as MicLoudness.
/// </summary>
public class micInput : MonoBehaviour
{
    public static float MicLoudness;

    private string _device;

    AudioClip _clipRecord;
    int _sampleWindow = 128;

    //mic initialization
    void InitMic()
    {
        if (_device == null)
        { _device = Microphone.devices[0]; }
        // The recording is a looping 999-second buffer at 44100 Hz.
        _clipRecord = Microphone.Start(_device, true, 999, 44100);
    }

    void StopMicrophone()
    {
        Microphone.End(_device);
    }

    // Get maximum sound in sample
    float LevelMax()
    {
        float levelMax = 0;
        float[] waveData = new float[_sampleWindow];

        // The read starts 129 samples behind the write head. Early in the recording this value is
        // negative, so 0 is returned until enough data exists.
        int micPosition = Microphone.GetPosition(null) - (_sampleWindow + 1);
        /* get past data and avoid not loaded data error */
        if (micPosition < 0)
        { return 0; }

        _clipRecord.GetData(waveData, micPosition);

        // Get the max sound level from saved sound data
        for (int i = 0; i < _sampleWindow; ++i)
        {
            // Each sample is squared, so MicLoudness is a power value from 0 to 1 and never
            // negative.
            float wavePeak = waveData[i] * waveData[i];
            if (levelMax < wavePeak)
            { levelMax = wavePeak; }
        }

        return levelMax;
    }

    void Update()
    {
        // levelMax equals to the highest sound level
        MicLoudness = LevelMax();
    }

    bool _isInitialized;
    // start mic when scene starts
    void OnEnable()
    {
        InitMic();
        _isInitialized = true;
    }

    //stop mic when loading a new level or quit application
    void OnDisable()
    {
        StopMicrophone();
    }

    void OnDestroy()
    {
        StopMicrophone();
    }


    // make sure the mic gets started & stopped when application gets focused
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (!_isInitialized)
            {
                InitMic();
                _isInitialized = true;
            }
        }
        if (!focus)
        {
            StopMicrophone();
            _isInitialized = false;

        }
    }
}
