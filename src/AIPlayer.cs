/// <summary>
/// Player created with the AI player type that also keeps an AITypes style, which can be read and
/// changed through AiType.
/// </summary>
public class AIPlayer : Player
{
    public enum AITypes {PASSIVE, NORMAL, AGRESSIVE}

    private AITypes aiType;

    public AIPlayer(string name, string avatar, AITypes aiType) : base(name, avatar, ru.evrevex.spades.models.PlayerTypes.AI)
    {
        this.aiType = aiType;
    }
    
    public AITypes AiType{
        get {
            return aiType;
        }
        set {
            aiType = value;
        }
    }
}
