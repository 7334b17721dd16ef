/*
 * Moves the car forward by speed times frame time and keeps a static life count, and every set of
 * that count raises LifeEdit.
 */
using System;
using UnityEngine;

public class PlayerCarControl : MonoBehaviour
{
    public static int carID;
    // Raised whenever LifeAmount is set.
    public static Action LifeEdit;
    private static int lifeAmount;

    public Transform cameraHolder;
    public float topSpeed = 60f;
    public float currentSpeed;
    public bool autoAcceleration = true;
    public bool tiltSteering = true;
    // Distance travelled since the start
    public float distance;

    public static int LifeAmount
    {
        get { return lifeAmount; }
        set
        {
            // LifeEdit is raised even when the value is unchanged.
            lifeAmount = value;
            if (LifeEdit != null)
                LifeEdit();
        }
    }

    public float SpeedRatio
    {
        get { return currentSpeed / topSpeed; }
    }

    void Update()
    {
        // At speed 40 and a 0.1 s frame, distance grows by 4 per frame.
        distance += currentSpeed * Time.deltaTime;
    }
}
