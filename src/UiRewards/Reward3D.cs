/*
 * Starts its tween player each time the object is enabled.
 */
using UnityEngine;

public class Reward3D : MonoBehaviour
{

    public TweenPlayer player;

    void OnEnable()
    {
        player.Play();
    }
}
