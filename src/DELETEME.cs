using UnityEngine;

public class DELETEME : MonoBehaviour
{
    public GameObject Target;
    private float Speed = 1f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        float dot = Vector3.Dot(Target.transform.position, this.transform.position);
        Vector3 cross = (Target.transform.position - this.transform.position).normalized;
        // Angle is in degrees, one per second; a negative dot flips the spin direction.
        this.transform.RotateAround(Vector3.zero, cross * dot, Speed * Time.deltaTime);
    }
}
