/*
 * Constants for scene switching: the transit name and the split of loading progress, 0.9 for
 * loading the level and the remaining 0.1 for preloading.
 */
namespace brinenor.scene
{
    //场景过度，只有一张图片
    class CfgSceneSwicher
    {
        public const string Transit = "_Empty";

        //场景加载的比率,剩下一个ui的加载和场景的加载
        //完成(场景销毁+ gc.collect的时间)
        public const float LoadLevelFactor = 0.90f;

        //预加载比率
        public const float PreLoadFactor = 1f - LoadLevelFactor;
    }
}
