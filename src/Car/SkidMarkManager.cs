/*
 * Holds skid-mark state for a car object. Awake looks up the follower and positioner components on
 * the same object and a child named CarTrans, then calls Reset, which puts both distance fields
 * back to their starting values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dreamteck.Splines;

namespace Car
{
    public class SkidMarkManager : MonoBehaviour
    {
        const int MaxSize = 10;

        MyFollower follower;
        SimpleSplinePositioner positioner;
        Transform carTrans;

        Queue<GameObject> queue = new Queue<GameObject>();

        float lastDis = -1;
        float passDis = 0;


        Vector3 offsetY = new Vector3(0, 0.1f, 0);

        void Awake()
        {
            follower = GetComponent<MyFollower>();
            positioner = GetComponent<SimpleSplinePositioner>();
            // Find with a plain name searches only direct children, so a CarTrans nested deeper
            // leaves carTrans null.
            carTrans = transform.Find("CarTrans");
            Reset();
        }

        void Update()
        {
            
        }

        public void Reset()
        {
            lastDis = -1;
            passDis = 0;
        }
    }
}
