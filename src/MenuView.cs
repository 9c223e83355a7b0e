using UnityEngine;

/// <summary>
/// A view of the MenuMaster, named by its object; Main is what it shows.
/// </summary>
public class MenuView : MonoBehaviour
{
    public GameObject Main;

    public virtual void InitView()
    {
        Main.SetActive(true);
    }

    public virtual void Back()
    {
        MenuMaster.instance.Back();
    }
}
