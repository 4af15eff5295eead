/*
 * Spawns the game prefab once at Start and parents the copy under this object.
 */
using UnityEngine;

/// <summary>
/// 视封-004游戏开始
/// </summary>
public class NewRePlayergame_qinwga : MonoBehaviour
{
    public GameObject game;

    void Start()
    {
        GameObject go = Instantiate(game);
        go.transform.SetParent(transform);
    }
}
