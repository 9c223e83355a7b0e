/// <summary>
/// A message for the pilot, its text taken from Localization.
/// </summary>
public class TextMessageEntity
{
    public enum Expression
    {
        Normal1
    }

    public enum MessageUrgency
    {
        Normal
    }

    public string Text;
    public Expression expression;
    public MessageUrgency urgency;

    public static TextMessageEntity CreateLocalized(string key, Expression expression, MessageUrgency urgency)
    {
        return new TextMessageEntity { Text = Localization.Get(key), expression = expression, urgency = urgency };
    }
}
