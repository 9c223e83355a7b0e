using UnityEngine;

/// <summary>
/// One figure's button in the air show composer. A click includes or leaves out an available figure
/// (available, or played before) and selects it in the composer.
/// </summary>
public class BA_AirshowManovraButton : MonoBehaviour
{
    public UISprite icon;
    public UILabel number;

    MenuViewComposeAirshow composer;
    bool played;
    bool available;
    bool included;

    public bool IsAvailable { get { return available || played; } }

    public bool IsIncluded
    {
        get { return included; }
        set
        {
            included = value;
            UpdateState(false);
        }
    }

    public void init(MenuViewComposeAirshow composer, int number, string icon, bool played, bool available, bool included)
    {
        this.composer = composer;
        this.played = played;
        this.available = available;
        this.included = included;
        this.number.text = number.ToString();
        this.icon.spriteName = icon;
        UpdateState(false);
    }

    /// <summary>
    /// Included figures are green; the selected one is at full alpha, unavailable ones are dimmed.
    /// </summary>
    public void UpdateState(bool selected)
    {
        icon.color = included ? Color.green : Color.white;
        icon.alpha = !IsAvailable ? 0.25f : selected ? 1f : 0.7f;
    }

    void OnClick()
    {
        if (IsAvailable)
            included = !included;
        composer.SelectManovra(this);
        UpdateState(true);
    }
}
