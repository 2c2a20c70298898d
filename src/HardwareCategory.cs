/// <summary>
/// Lists hardware categories: one standalone case followed by four specific device models.
/// </summary>
public enum HardwareCategory
{
	Standalone,
	Quest1,
	Quest2,
	Quest3,
	QuestPro
}
