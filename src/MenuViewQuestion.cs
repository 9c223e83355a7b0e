using System;

/// <summary>
/// Asks the localized questionKey; the answers run YesDelegate or NoDelegate.
/// </summary>
public class MenuViewQuestion : MenuView
{
    public static string questionKey;
    public static Action YesDelegate;
    public static Action NoDelegate;

    public UILabel question;

    public override void InitView()
    {
        base.InitView();
        question.text = Localization.Get(questionKey);
    }

    public void Yes()
    {
        YesDelegate();
    }

    public void No()
    {
        NoDelegate();
    }
}
