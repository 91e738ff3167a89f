
/// <summary>
/// Priority values of skill data (NSkillData.m_SkillPriority): a reserved skill with a higher
/// priority replaces the active one; None never replaces it.
/// </summary>
public static class NSkillPriority
{
	public const int SkillPriority_None = 0;
}
