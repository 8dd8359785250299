using System;

[Serializable]
public enum QuestState
{
Starting = 0,
InProgress = 1,
Finished = 2,
// Last entry, needed for enumerations
COUNT = 3
}
