/*
 * Start calls the static Render, which other code can call without an instance.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class powerUpsCount : MonoBehaviour
{
    public virtual void Start()
    {
        Render();
    }

    public static void Render()
    {
    }

    void Main() { }
}
