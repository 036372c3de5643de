/*
 * Turns key presses into one-cell moves at most every half second, spending one food each, and
 * reacts to what the move runs into: walls, pickups or enemies. Each move then passes the target
 * cell to GameManager.EnemyMove.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public AudioClip ch1;
    public AudioClip ch2;
    public AudioClip foot1;
    public AudioClip foot2;
    public AudioClip food1;
    public AudioClip food2;
    public AudioClip soda1;
    public AudioClip soda2;
    private float speed=60;
    private float restTimer;
    private float restTime=0.5f;
    private Vector2 targetPos=new Vector2(1,1);
    private Rigidbody2D rigidbody;
    private BoxCollider2D collider2D;
    private Animator animator;
    private void Awake()
    {
        rigidbody=GetComponent<Rigidbody2D>();
        collider2D=GetComponent<BoxCollider2D>();
        animator=GetComponent<Animator>();
    }
    void Update()
    {
        rigidbody.MovePosition(Vector2.Lerp(transform.position,targetPos,speed*Time.deltaTime));
        // Starving or reaching the exit stops input, but the body still glides to targetPos.
        if(GameManager.Instance.Food<=0||GameManager.Instance.isend){
            return;
        }
        // restTimer resets only after a move, so after idling the next press acts at once.
        restTimer+=Time.deltaTime;
        if(restTimer<restTime){
            return;
        }
        float horizontal=Input.GetAxisRaw("Horizontal");
        float vertical=Input.GetAxisRaw("Vertical");
        // Horizontal wins when both axes are pressed, so moves are never diagonal.
        if(horizontal!=0){vertical =0;}
        if(horizontal !=0||vertical!=0){
            if(horizontal<0){
                rigidbody.transform.localEulerAngles=new Vector3(0,180,0);
            }
            else if(horizontal>0){
                rigidbody.transform.localEulerAngles=new Vector3(0,0,0);
            }
            // Food is spent before the cast, so bumping a wall or enemy still costs one.
            GameManager.Instance.ReduceFood(1);
            collider2D.enabled=false;
            RaycastHit2D hit2D=Physics2D.Linecast(transform.position,transform.position+new Vector3(horizontal,vertical,0));
            collider2D.enabled=true;
            if(hit2D.transform==null){
                 targetPos+=new Vector2(horizontal,vertical);
            }
            else{    
                print(hit2D.collider.name);               
                switch (hit2D.collider.tag)
                {
                    case "borderwall":
                    break;
                    case "wall":
                    AudioManager.Instance.RandomAudio(ch1,ch2);
                    animator.SetTrigger("Attack");
                    // The wall takes a hit and the player stays put; the wall breaks on its second
                    // hit.
                    hit2D.collider.SendMessage("Damage");
                    break;
                    case "food":
                    // Food gives 10 and soda 20, and the player steps into the freed cell.
                    GameManager.Instance.AddFood(10);
                    AudioManager.Instance.RandomAudio(food1,food2);
                    Destroy(hit2D.collider.transform.gameObject);
                    targetPos+=new Vector2(horizontal,vertical);
                    break;
                    case "soda":
                    GameManager.Instance.AddFood(20);
                    AudioManager.Instance.RandomAudio(soda1,soda2);
                    Destroy(hit2D.collider.transform.gameObject);
                    targetPos+=new Vector2(horizontal,vertical);
                    break;
                    case "Enemy":
                    // Enemy.Attack runs on the bumped enemy, which then damages the player.
                    hit2D.collider.SendMessage("Attack");
                    break;
                }
            }
            // Called even when the move was blocked, so enemies still get their turn.
            GameManager.Instance.EnemyMove(targetPos);
            restTimer=0;
        }
    }
    public void Damage(int food){
        GameManager.Instance.ReduceFood(food);
        animator.SetTrigger("Damage");
    }

}
