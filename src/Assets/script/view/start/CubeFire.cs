/*
 * Spawns the fire prefab at a random point in the box between start and end every speed + 1
 * physics steps. count starts at 100, so the first spawn comes on the first step, or on the second
 * when speed is 100.
 */
using UnityEngine;

public class CubeFire : MonoBehaviour
{
    public Transform fire;
    public Vector3 start;
    public Vector3 end;
    [Range(1,100)]
    public int speed;
    int count;
    void Start()
    {
        count = 100;
    }
    void FixedUpdate()
    {
        if (count > speed)
        {
            float x = Random.Range(start.x, end.x);
            float y = Random.Range(start.y, end.y);
            float z = Random.Range(start.z, end.z);
            Instantiate(fire, new Vector3(x, y, z), new Quaternion());
            count = 0;
        }
        count++;
    }
}
