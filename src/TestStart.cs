using UnityEngine;

public class TestStart : MonoBehaviour
{
    public GameObject cube;

    public Renderer cuber;

    /// <summary>
    /// Logs ceil(1.02^n) for n from 1 to number−2.
    /// </summary>
    public GUITexture hh;

    /// <summary>
    /// Awakes this instance.
    /// </summary>
    private void Awake()
    {
        test(200);
    }

    /// <summary>
    /// Fixed Update is called fixed time.
    /// </summary>
    private void FixedUpdate()
    {
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable()
    {
    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    private void OnEnable()
    {
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Logs a value growing by 2 percent per step, rounded up.
    /// </summary>
    /// <param name="number">
    /// Number of steps.
    /// </param>
    /// <returns>
    /// Always 0.
    /// </returns>
    private int test(int number)
    {
        float _num1 = 1;
        // Example: the first steps log 2 (1.02) with _i 2; the value passes 2 only after about 35
        // steps.
        for (int _i = 2; _i < number; _i++)
        {
            _num1 = _num1 * 1.02f;
            Debug.Log(Mathf.CeilToInt(_num1) + "===" + _i);
        }

        return 0;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
    }
}
