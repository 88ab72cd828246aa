/*
 * Drives a 2D player body. Each frame it tests for ground contact, pushes the body sideways from
 * the horizontal axis and adds a jump impulse when grounded. Obstacle collisions advance a damage
 * counter that selects which child of hearts is shown, raising a hit event or, past the third hit,
 * a death event.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class Player_movement : MonoBehaviour
{
    public int head_index;

    public GameObject hearts;

    public Rigidbody2D player_rigidbody;

    public int jump_strength;
    public int move_speed;

    public bool is_grounded;

    private LayerMask groundLayer;
    private BoxCollider2D groundCollider;

    private float sfx_timer = 0f;
    private float sfx_interval = 1f;

    /// <summary>
    /// Both events start with an empty handler, so invoking them never needs a subscriber.
    /// </summary>
    public event Action OnPlayerDeath = () => { };
    public event Action OnPlayerHit = () => { };

    private void Start()
    {
        groundLayer = LayerMask.GetMask("Ground");
        groundCollider = GetComponent<BoxCollider2D>();
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "obstacle")
        {
            head_index += 1;

            // For example, going from 0 to 1 shows only the child at position 1. At 3 the death
            // branch returns after every child at another position has been hidden.
            disable_other_heads(head_index);

            if (head_index > 2)
            {
                OnPlayerDeath?.Invoke();
                print("you died");
                return;
            }

            hearts.transform.GetChild(head_index).gameObject.SetActive(true);
            OnPlayerHit?.Invoke();
            print("hit an obstacle");
        }
    }

    public void disable_other_heads(int index)
    {
        int i = 0;

        foreach (Transform child in hearts.transform)
        {
            if (i == index)
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }

            i++;
        }
    }

    private void Update()
    {
        if (Gamepad.current != null)
            Gamepad.current.leftStick.ReadValue();

        //ground collision check

        bool isTouchingGround = Physics2D.OverlapBox(
            groundCollider.bounds.center,
            groundCollider.bounds.size,
            0f,
            groundLayer
        ) != null;

        // The landing sound plays only on the frame contact begins, because is_grounded still
        // holds the previous frame's result here.
        if (isTouchingGround && !is_grounded)
        {
            SoundManager.Instance.PlaySFX2D("Land");
        }

        is_grounded = isTouchingGround;


        //movement

        float horizontalInput = Input.GetAxis("Horizontal");

        player_rigidbody.AddForce(Vector2.right * horizontalInput * move_speed * Time.deltaTime);

        if (Input.GetButtonDown("Jump") && is_grounded)
        {
            player_rigidbody.AddForce(Vector2.up * jump_strength, ForceMode2D.Impulse);
            SoundManager.Instance.PlaySFX2D("Jump");
        }
    }
}
