using UnityEngine;

public class CGaugeBase : MonoBehaviour
{
    public GameObject gauge;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Negative values are clamped to 0; values above 1 are not limited and stretch the gauge past
    /// full width.
    /// </summary>
    public void UpdateGauge(float _value)
    {
        if (_value < 0)
        {
            _value = 0;
        }

        gauge.transform.localScale = new Vector3(_value, 1, 1);
    }
}
