/*
 * Singleton that holds two material lists assigned in the inspector.
 */
using System.Collections.Generic;
using Control;
using Zenritix.Unity;
using player;
using UnityEngine;

public class MaterialsManager : SingletonScript<MaterialsManager>
{
	public List <Material> materials_1;
	public List <Material> materials_2;
}
