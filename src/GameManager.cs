/*
 * Holds level, food and the enemy list across scene loads and runs the turn flow. Each load
 * rebuilds the map, re-finds UI by object name and uses the "next" PlayerPrefs flag to reset or
 * advance the level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public int level=1;
    public int Food=100;
    [HideInInspector]
    public bool isend;
    public AudioClip dieClip;
    [HideInInspector]
    public List<Enemy> enemylist=new List<Enemy>();
    private static GameManager _instance;
    private bool ismove=false;
    private Text foodtext;
    private GameObject end;
    private Text endtext;
    private Image dayimage;
    private Text daytext;
    private MapManager mapManager;

    public static GameManager Instance
    {
        get{return _instance;}
    }
    private void Awake(){
        // Kept alive across loads; Init spawns a manager only when Instance is null.
        DontDestroyOnLoad(gameObject);
        _instance=this;
        init();
    }

    private void init(){
        mapManager=GetComponent<MapManager>();
        mapManager.CreateMap();
        foodtext=GameObject.Find("FoodText").GetComponent<Text>();
        UpdateFoodText(0);
        end=GameObject.Find("EndImage");
        endtext=GameObject.Find("EndText").GetComponent<Text>();
        end.SetActive(false);
        dayimage=GameObject.Find("DayImage").GetComponent<Image>();
        daytext=GameObject.Find("DayText").GetComponent<Text>();
        daytext.text="Day:"+level;
        isend=false;
        // Clears enemies of the old map; enemies created by CreateMap above join in their Start,
        // which runs after this.
        enemylist.Clear();
    }

    /// <summary>
    /// food is the change shown before the total: 10 with Food 100 gives "+10 Food:100", -1 gives
    /// "-1 Food:99", and 0 shows only the total.
    /// </summary>
    public void UpdateFoodText(int food){
        if(food==0){
            foodtext.text="Food:"+Food;
            return;
        }
        string foodfix=food.ToString();
        if(food>0){
            foodfix="+"+food;
        }
        foodtext.text=foodfix+" Food:"+ Food;
    }
    public void ReduceFood(int count){
        Food -= count;
        UpdateFoodText(-count);
        // Only the hit that ends the food starts the death, so several hits in one turn die once.
        if(Food<=0&&Food+count>0){
            AudioManager.Instance.StopBGMusic();
            AudioManager.Instance.RandomAudio(dieClip);
            endtext.text="你因缺少食物被饿死了...\n存活"+level+"天";
            end.SetActive(true);
            PlayerPrefs.SetInt("next",0);
            // The delay lets the death sound and end image show before scene 0 reloads.
            Invoke("loadscene",1f);
        }
    }
    public void AddFood(int count){
        Food+=count;
        UpdateFoodText(count);
    }
    public void EnemyMove(Vector2 pos){
        // Enemies move only on every second call, so they take one step per two player moves.
        if(!ismove){
            ismove=true;
        }
        else{
            foreach(Enemy enemy in enemylist){
                enemy.move(pos);
            }
            ismove=false;
        }
        // The exit sits at (rows-2, cols-2), which is (8,8) on the default 10x10 map; a player who
        // starved on the way there does not leave.
        if(Food>0&&pos.x==mapManager.rows-2&&pos.y==mapManager.cols-2){
            isend=true;
            PlayerPrefs.SetInt("next",1);
            loadscene();
        }
    }
    private void loadscene(){
        SceneManager.LoadScene(0);
    }
    private void OnLevelWasLoaded(){
        // 0 after starving resets to day 1 with 100 food; 1 after the exit keeps food and adds a
        // day.
        if(PlayerPrefs.GetInt("next",0)==0){
            level=1;
            Food=100;
        }
        else{
            level++;
        }
        init();
    }
}
