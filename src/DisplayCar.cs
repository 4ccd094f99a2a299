using UnityEngine;
using jalriNor.Excel;
using Zenritix.Unity.GameObjects;

/// <summary>
/// The skin shop's car on show: the blue body of the chosen skin.
/// </summary>
public class DisplayCar : MonoBehaviour
{
    GameObject car;
    string carId;

    /// <summary>
    /// force reloads the body even when that skin is already shown.
    /// </summary>
    public void LoadCar(CarConfig config, bool force)
    {
        if (car && !force && carId == config.id)
            return;
        if (car)
            Destroy(car);
        carId = config.id;
        car = ResourcesMgr.Instance.LoadGo(Utils.GetCarPath(ColorState.BLUE, config));
        GameObjectHelper.SetParentZero(car.transform, transform);
        car.transform.localScale = Vector3.one;
        NGUITools.SetLayer(car, gameObject.layer);
    }

    // Runs the car off the display; its clip ends with the PaochuEnd event.
    public void Run()
    {
        if (car)
            car.GetComponent<Animator>().Play("paochu");
    }
}
