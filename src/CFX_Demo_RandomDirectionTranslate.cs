/*
 * Moves the object each frame along a direction picked once at Start, at speed units per second,
 * and optionally adds a gravity-sized drift.
 */
using System;
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public bool gravity;
    public float speed = 30;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;
    private Vector3 dir;

    // Use this for initialization
    void Start()
    {
        dir = new Vector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f)).normalized;
        // Scales the random unit vector axis by axis; with the default forward axis, only z
        // survives.
        dir.Scale(axis);
        dir += baseDir;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
        if (gravity)
            transform.Translate(Physics.gravity * Time.deltaTime);
    }
}
