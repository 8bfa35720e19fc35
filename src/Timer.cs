using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{

    private float _totalTime = 60;

    [SerializeField, UnityEngine.Tooltip("Remaining time text.")]
    private Text _remainingTimeText;

    [SerializeField, UnityEngine.Tooltip("Elapsed time text.")]
    private Text _elapsedTimeText;

    [SerializeField, UnityEngine.Tooltip("GP current session elapsed time text.")]
    private Text _elapsedTimeTextGP;

    [SerializeField, UnityEngine.Tooltip("The timer image.")]
    private Image _timerImage;

    [SerializeField, UnityEngine.Tooltip("The function executed when the timer is over.")]
    private UnityEvent _onTimerEnd;

    private bool _paused = true;
    private float _remainingTime;
    private float _elapsedTime;
    private bool _infiniteTime;

    /// <summary>
    /// Sets the total time of the timer.
    /// </summary>
    public float TotalTime
    {
        get
        {
            return _totalTime;
        }
        set
        {
            _totalTime = value;
            // A paused timer is reset to the new total, while a running one restarts from it right
            // away.
            if (_paused)
            {
                Stop();
            }
            else
            {
                Relaunch();
            }
        }
    }

    /// <summary>
    /// Whether or not to create a session with infinite time (unlimited time).
    /// </summary>
    public bool InfiniteTime { get { return _infiniteTime; } set { 
        _infiniteTime = value;
        // Update UI
        _remainingTimeText.gameObject.SetActive(!value);
        _timerImage.gameObject.SetActive(!value);
        _elapsedTimeText.gameObject.SetActive(value);

        // Turning infinite time on resets and pauses the timer; turning it off leaves the state
        // alone.
        if (_infiniteTime) {
            Stop();
        }
    } }

    // Awake() is called before Start(), so the total time is set in time.
    void Awake()
    {
        // Resets the remaining time and UI before any other script's Start can launch the timer.
        Stop();
    }

    // Update is called once per frame.
    void Update()
    {
        if (_paused)
        {
            return;
        }

        if (!InfiniteTime)
        {
            /// Only touch to the remaining time if a time limit has been set
            _remainingTime -= Time.deltaTime;
            // The timer stops at zero and the end event fires once, because the paused flag ends
            // later updates.
            if (_remainingTime <= 0)
            {
                _paused = true;
                _remainingTime = 0;
                _onTimerEnd.Invoke();
            }

            UpdateRemainingTimeUI();
        }

        // Elapsed time keeps counting in both modes; only the countdown depends on the time limit.
        _elapsedTime += Time.deltaTime;
        UpdateElapsedTimeUI();
    }

    private void UpdateRemainingTimeUI()
    {
        _remainingTimeText.text = Utilities.GetTimeString(_remainingTime);

        // With a total of zero this division gives NaN or infinity, so the fill and colour become
        // undefined.
        float fillAmount = _remainingTime / _totalTime;
        float value = 1 - fillAmount;

        _timerImage.fillAmount = fillAmount;

        // Colour example: 30 s left of 60 gives value 0.5, pure yellow; 15 s left gives value
        // 0.75, halfway from yellow to red.
        if (value < 0.5f)
        {
            // GREEN to YELLOW
            _timerImage.color = Color.Lerp(Color.green, Color.yellow, value * 2);
        }
        else
        {
            // YELLOW to RED
            _timerImage.color = Color.Lerp(Color.yellow, Color.red, (value - 0.5f) * 2);
        }
    }

    private void UpdateElapsedTimeUI()
    {
        _elapsedTimeText.text = Utilities.GetTimeString(_elapsedTime);
        _elapsedTimeTextGP.text = Utilities.GetTimeString2(_elapsedTime);
    }

    public void Launch()
    {
        _paused = false;
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Stop()
    {
        _paused = true;
        // Stopping does not reset the elapsed time, so it keeps adding up across relaunches.
        _remainingTime = _totalTime;
        UpdateRemainingTimeUI();
    }

    public void Relaunch()
    {
        Stop();
        Launch();
    }
}
