/// <summary>
/// Empty base class with no members, so it adds no state or behavior.
/// </summary>
public class AIBase  
{
    
}
