/*
 * Subclasses UIAtlas without adding any members, so it behaves like UIAtlas.
 */
using UnityEngine;

public class UIAtlasGroup :UIAtlas
{

}
