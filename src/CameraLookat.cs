/*
 * After all Update calls each frame, snaps this object to the player's x and y while keeping its
 * own z; does nothing without a player.
 */
using UnityEngine;
 
public class CameraLookat : MonoBehaviour
{
    public Transform player;
    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;
 
    void Start () {}
 
    void LateUpdate ()
    {
        if(player!= null)
        {
            transform.position = new Vector3(player.position.x, player.position.y, transform.position.z);
        }
    }
}
