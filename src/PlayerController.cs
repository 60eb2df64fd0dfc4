/*
 * Moves the player one whole unit per step on a grid from axis input, driving the animator and a
 * walk sound. On E it triggers the Interactable one unit ahead in the facing direction.
 * GameController calls HandleUpdate only in free roam. Each step runs as a coroutine, and isMoving
 * blocks new input until the step lands.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float MoveSpeed;
    public float SprintSpeed;

    private bool isMoving;
    private Vector2 input;
    private Animator animator;

    public LayerMask solidObjectsLayer;
    public LayerMask interactableLayer;


    public AudioSource Src;
    public AudioClip Walk;


    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void HandleUpdate()
    {
        if (!isMoving)
        {
            input.x = Input.GetAxisRaw("Horizontal");
            input.y = Input.GetAxisRaw("Vertical");

            // Horizontal input wins, so a diagonal press becomes one horizontal step and movement
            // stays on the axes.
            if (input.x != 0)
            {
                input.y = 0;
            }

            if (input != Vector2.zero)
            {
                animator.SetFloat("moveX", input.x);
                animator.SetFloat("moveY", input.y);

                var targetPos = transform.position;

                targetPos.x += input.x;
                targetPos.y += input.y;

                if (IsWalkable(targetPos))
                {
                    StartCoroutine(Move(targetPos));
                }
            }
        }

        animator.SetBool("isMoving", isMoving);

        if (Input.GetKeyDown(KeyCode.E))
        {
            Interact();
        }

    }

    void Interact()
    {
        // Facing comes from the animator's last moveX/moveY, so it persists after the player
        // stops.
        var facingDir = new Vector3(animator.GetFloat("moveX"), animator.GetFloat("moveY"));
        var interactPos = transform.position + facingDir;

        var collider = Physics2D.OverlapCircle(interactPos, 0.2f, interactableLayer);
        if (collider != null)
        {
            collider.GetComponent<Interactable>()?.Interact();
        }
    }

    IEnumerator Move(Vector3 targetPos)
    {
        isMoving = true;
        Src.clip = Walk;
        Src.Play();
        // Speed is chosen once per step, so pressing or releasing shift mid-step only takes effect
        // on the next step.
        float currentSpeed = Input.GetKey(KeyCode.LeftShift) ? SprintSpeed : MoveSpeed;

        while ((targetPos - transform.position).sqrMagnitude > Mathf.Epsilon) 
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, currentSpeed * Time.deltaTime);
            yield return null;
        }
        // Snaps exactly onto the target so leftover rounding never leaves the player off the grid.
        transform.position = targetPos;

        isMoving = false;
        Src.Stop();
    }

    private bool IsWalkable(Vector3 targetPos)
    {        
        // Checks a 0.2-radius circle at the target; interactables block movement just like solid
        // objects.
        if (Physics2D.OverlapCircle(targetPos, 0.2f, solidObjectsLayer | interactableLayer) != null)
        {
            return false;
        }

        return true;
    }


}
