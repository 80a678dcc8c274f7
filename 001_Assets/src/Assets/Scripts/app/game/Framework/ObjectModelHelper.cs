/// <summary>
/// Three attribute classes built on Behavior Designer's object drawer attribute; only the first
/// carries data, two boolean flags that both default to false.
/// </summary>
public class EntityAttrKeyAttribute : BehaviorDesigner.Runtime.Tasks.ObjectDrawerAttribute
{
    public bool IsSrc = false;
    public bool IsEvalWithPlayer = false;
}

public class GameMessageAttribute : BehaviorDesigner.Runtime.Tasks.ObjectDrawerAttribute
{
}

public class RunAnimatorAttribute : BehaviorDesigner.Runtime.Tasks.ObjectDrawerAttribute
{
}
