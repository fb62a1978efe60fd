using System;

/// <summary>
/// The data of one action of a tutorial (TutorialEntity.actions); TutorialActionBase runs it.
/// </summary>
[Serializable]
public class TutorialAction
{
}
