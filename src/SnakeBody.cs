/*
 * Holds the data for one snake segment: its head, tail flag, ids, skin, team, fade step, follow
 * distance, bomb values and a node in a linked list of Vector3 positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnakeBody : MonoBehaviour
{
    public float colliderRadius = 0f;
    public SnakeHead head;
    public bool isTail = false;

    public int snakeID;

    public Rigidbody2D rigidBody;

    public SpriteRenderer sr;

    public string skinID;
    public int teamID = -1;

    public float bodyFadeStep = 0.01f;

    public float followDistance = 30;

    public float bombSpeed = 0;
    public Vector3 bombDest = Vector3.zero;

    public LinkedListNode<Vector3> pathNode;

    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
    }
}
