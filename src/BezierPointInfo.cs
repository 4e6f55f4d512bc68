/*
 * Serializable holder of three Vector3 points, with no logic.
 */
using System;
using UnityEngine;

[Serializable]
public class BezierPointInfo
{
    public Vector3 starting;

    public Vector3 intermediate;

    public Vector3 end;
}
