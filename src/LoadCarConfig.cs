/*
 * Builds the pool's preallocation list from the CarConfig_1 JSON text asset, which must hold an
 * array; each array entry becomes one PreAlloc with its size, name and path.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenritix.Unity;
using Zenritix.Unity.GameObjects;

public class LoadCarConfig : LoadJsonPool
{
    public override System.Collections.Generic.List<Zenritix.Unity.GameObjects.PreAlloc> GetJsonData()
    {
        TextAsset asset = SingletonScript<ResourcesMgr>.Instance.LoadRes<TextAsset>("Config/CarConfig_1", true);
        LitJson.JsonData datas = LitJson.JsonMapper.ToObject(asset.text);
        List<PreAlloc> preAllocList = new List<PreAlloc>();
        for(int i=0;i<datas.Count;++i)
        {
            PreAlloc alloc = new PreAlloc();
            // int.Parse throws if the preAllocSize text is not a whole number, which stops the
            // whole list from loading.
            alloc.preAllocSize = int.Parse(datas[i]["preAllocSize"].ToString());
            alloc.name = datas[i]["name"].ToString();
            alloc.path = datas[i]["path"].ToString();

            preAllocList.Add(alloc);
        }

        return preAllocList;
    }
}
