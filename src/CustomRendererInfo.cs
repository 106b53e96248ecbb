/*
 * Groups a child name, a material and an overlay flag per renderer.
 */
using HouseMod2;
using RoR2;
using UnityEngine;

internal class CustomRendererInfo
{
    internal string childName;
    internal Material material;
    internal bool ignoreOverlays;
}
