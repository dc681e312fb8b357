using UnityEngine;

public class Arrow : MonoBehaviour
{
    public float AmplitudeX;
    public float AmplitudeY;

    private float m_initPosX;   // Initial position of X axis
    private float m_initPosY; 	// Initial position of Y axis

    // Use this for initialization
    void Start()
    {
        // The base position is captured once. Any later move of this transform on the animated
        // axis is overwritten every frame.
        m_initPosX = transform.localPosition.x;
        m_initPosY = transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        // An AmplitudeY of exactly zero makes the arrow swing on X. Any other value makes it swing
        // on Y only, and AmplitudeX is then ignored.
        if (AmplitudeY == 0)
        {
            //Using the sine function to create the up/down or left/right movement
            float newPosX = m_initPosX + AmplitudeX * Mathf.Sin(6 * Time.time);
            transform.localPosition = new Vector3(newPosX, transform.localPosition.y, transform.localPosition.z);
        }
        else
        {
            float newPosY = m_initPosY + AmplitudeY * Mathf.Sin(6 * Time.time);
            transform.localPosition = new Vector3(transform.localPosition.x, newPosY, transform.localPosition.z);
        }
    }
}
