using System;
using UnityEngine;

[Serializable]
public class BezierPointInfo
{
    /// <summary>
    /// All three points stay Vector3.zero until assigned.
    /// </summary>
    public Vector3 starting = default(Vector3);

    public Vector3 intermediate = default(Vector3);

    public Vector3 end = default(Vector3);
}
