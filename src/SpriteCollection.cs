/*
 * Holds a list of sprites set in the editor; Start and Update do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteCollection : MonoBehaviour
{

    [SerializeField]
    public List<Sprite> SpriteList;

    private void Start()
    {
    }

    void Update()
    {
    }
}
