using UnityEngine;

public class SortingOrderUtil : MonoBehaviour
{
    public int sortingOrder = 0;
    void Awake()
    {
        // Copied to the renderer once on Awake, so later changes to the field have no effect.
        renderer.sortingOrder = sortingOrder;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
