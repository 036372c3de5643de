/*
 * Spawns the GameManager prefab only if no instance exists yet.
 */
using UnityEngine;

public class Init : MonoBehaviour
{
    public GameObject gameManager;
    private void Awake()
    {
        if(GameManager.Instance==null){
            Instantiate(gameManager);
        }
    }
}
