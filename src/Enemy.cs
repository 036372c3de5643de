/*
 * Steps an enemy one grid cell toward the player's cell or attacks when adjacent, on turns driven
 * by GameManager, which it joins in Start; Update glides the body to targetPos.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public AudioClip enemyAttack;
    public int hurt=10;
    private float speed=60;
    private Vector2 targetPos;
    private Transform player;
    private Rigidbody2D rigidbody;
    private BoxCollider2D collider2D;
    private Animator animator;
    private void Awake()
    {
        rigidbody=GetComponent<Rigidbody2D>();
        collider2D=GetComponent<BoxCollider2D>();
        animator=GetComponent<Animator>();
    }
    void Start()
    {
        player=GameObject.Find("Player").transform;
        targetPos=transform.position;
        GameManager.Instance.enemylist.Add(this);
    }

    void Update()
    {
        // Lerp factor speed*deltaTime is near or above 1, so the body snaps to targetPos almost at
        // once, e.g. 60*0.016=0.96.
        rigidbody.MovePosition(Vector2.Lerp(transform.position,targetPos,speed*Time.deltaTime));
    }
    /// <summary>
    /// Reached through SendMessage when the player bumps into this enemy; it still damages the
    /// player by hurt.
    /// </summary>
    public void Attack(){
        AudioManager.Instance.RandomAudio(enemyAttack);
        animator.SetTrigger("Attack");
        player.SendMessage("Damage",hurt);
    }
    public void move(Vector2 pos){
        float horizontal=0;
        float vertical=0;
        // pos is the player's target cell; a distance under 1.1 means orthogonally adjacent, since
        // a diagonal neighbour is about 1.41 away.
        Vector2 distance=pos-(Vector2)transform.position;
        if(distance.magnitude<1.1f){
            animator.SetTrigger("Attack");
            player.SendMessage("Damage",hurt);
        }
        else if(Mathf.Abs(distance.y)>Mathf.Abs(distance.x)){
            if(distance.y<0){
                vertical=-1;
            }
            else{
                vertical=1;
            }
        }
        else{
            if(distance.x<0){
                horizontal=-1;
            }
            else{
                horizontal=1;
            }
        }
        // Disabling its own collider stops the cast from hitting this enemy.
        collider2D.enabled=false;
        RaycastHit2D hit2D=Physics2D.Linecast(transform.position,transform.position+new Vector3(horizontal,vertical,0));
        collider2D.enabled=true;
        if(hit2D.transform==null){
            targetPos+=new Vector2(horizontal,vertical);
            return;
        }
        // Food and soda are eaten and stepped onto; any other hit, such as a wall, keeps the enemy
        // still.
        switch (hit2D.collider.tag)
        {
            case "food":
            case "soda":
            animator.SetTrigger("Attack");
            Destroy(hit2D.collider.gameObject);
            targetPos+=new Vector2(horizontal,vertical);
            break;
            
        }
    }
}
