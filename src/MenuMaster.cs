/*
 * Switches menu views by name, keeping one shown at a time: LoadView hides the current view's
 * Main, pushes it on a history stack, then initializes the next, and Back pops that stack to
 * return. Views is filled in Awake from child MenuView components, inactive ones included, so name
 * lookups work only after Awake. While LoadingBriefing is active, each Update loads the scene
 * named by the selected play box's ID.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows one of its views at a time and remembers the way back. Once LoadingBriefing is shown, it
/// loads the level of the selected play box.
/// </summary>
public class MenuMaster : MonoBehaviour
{
    public static MenuMaster instance;

    public GameObject LoadingBriefing;
    [HideInInspector]
    public MenuView[] Views;

    public MenuView CurrentView { get; private set; }
    readonly Stack<MenuView> history = new Stack<MenuView>();

    void Awake()
    {
        instance = this;
        Views = GetComponentsInChildren<MenuView>(true);
    }

    void Update()
    {
        if (LoadingBriefing.activeSelf)
            PlaySceneLevel(Master.SelectedPlayBox.ID);
    }

    public MenuView GetView(string name)
    {
        return Views.FirstOrDefault(v => v.name == name);
    }

    public void LoadView(string name)
    {
        if (CurrentView != null)
        {
            CurrentView.Main.SetActive(false);
            history.Push(CurrentView);
        }
        CurrentView = GetView(name);
        CurrentView.InitView();
    }

    public void LoadViewImmediate(string name)
    {
        LoadView(name);
    }

    public void Back()
    {
        // With an empty history Back does nothing and the current view stays shown.
        if (history.Count > 0)
        {
            CurrentView.Main.SetActive(false);
            CurrentView = history.Pop();
            CurrentView.InitView();
        }
    }

    public static void PlaySceneLevel(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
