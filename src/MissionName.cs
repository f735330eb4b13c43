/// <summary>
/// Two mission kinds, declared in this order: Assassinat 0, Course 1.
/// </summary>
public enum MissionName
{
	Assassinat,
	Course
}
