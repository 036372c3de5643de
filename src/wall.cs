/*
 * A breakable wall: the first hit swaps to damageSp, the second destroys it.
 */
using UnityEngine;

public class wall : MonoBehaviour
{
    public Sprite damageSp;
    private int hp=2;
    public void Damage(){
        hp--;
        GetComponent<SpriteRenderer>().sprite=damageSp;
        if(hp<=0){
            Destroy(gameObject);
        }
    }
}
