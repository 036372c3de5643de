using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out a border of walls around floor, then scatters walls, food, enemies and the exit.
/// </summary>
public class MapManager : MonoBehaviour
{
    public int rows=10;
    public int cols=10;
    public GameObject[] BordWallPrfs;
    public GameObject[] WallPrfs;
    public GameObject[] LandPrfs;
    public GameObject[] FoodPrfs;
    public GameObject[] EnemyPrfs;
    public GameObject ExitPrf;
    private int minWallCount=4;
    private int maxWallCount=10;
    private GameManager gameManager;
    private Transform Map;
    private List<Vector2> freePositions=new List<Vector2>();

    public void CreateMap(){
        // Map is the parent of every spawned tile, which keeps the hierarchy tidy; each scene load
        // destroys the old one, so every map gets its own.
        Map=new GameObject("Map").transform;
        freePositions.Clear();
        gameManager=GetComponent<GameManager>();
        for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if(i==0||j==0||i==(rows-1)||j==(cols-1)){
                        int r=Random.Range(0,BordWallPrfs.Length);
                        GameObject obj=Instantiate(BordWallPrfs[r],new Vector2(i,j),Quaternion.identity);
                        obj.transform.SetParent(Map);
                    }
                    else{
                        int l=Random.Range(0,LandPrfs.Length);
                        GameObject obj=Instantiate(LandPrfs[l],new Vector2(i,j),Quaternion.identity);
                        obj.transform.SetParent(Map);
                    }
                }
            }
            // Only the interior inset by two is free, so spawns never sit next to the border or on
            // the start cell (1,1).
            for(int i=2;i<rows-2;i++){
                for(int j=2;j<cols-2;j++){
                    freePositions.Add(new Vector2(i,j));
                }
            }
            // Range on ints excludes the max, hence the +1 to allow 10 walls.
            int wallCount=Random.Range(minWallCount,maxWallCount+1);
            InstanObj(wallCount,WallPrfs);
            // Integer division: level 1 gives no food, level 3 one food and one enemy.
            int foodcount=gameManager.level/2;
            InstanObj(foodcount,FoodPrfs);
            int enemycount=gameManager.level/3;
            InstanObj(enemycount,EnemyPrfs);
            // Fixed position matches the exit test only while rows and cols are 10.
            GameObject newobj=Instantiate(ExitPrf,new Vector2(8,8),Quaternion.identity);
            newobj.transform.SetParent(Map);
    }
    /// <summary>
    /// Each used cell is removed so no two objects share a cell; once none is free, the rest of
    /// count is not placed.
    /// </summary>
    private void InstanObj(int count,GameObject[] Prefabs){
        for(int i=0;i<count&&freePositions.Count>0;i++){
            int r=Random.Range(0,Prefabs.Length);
            int p=Random.Range(0,freePositions.Count);
            Vector2 position=freePositions[p];
            GameObject obj=Instantiate(Prefabs[r],position,Quaternion.identity);
            obj.transform.SetParent(Map);
            freePositions.Remove(position);
        }
    }
}
