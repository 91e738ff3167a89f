// Stand-in for the Cinema Director cut-scene plug-in: CutsceneItemAttribute, the menu name and genres of a timeline item.
using System;

namespace CinemaDirector
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class CutsceneItemAttribute : Attribute
	{
		string m_Category;
		string m_Label;
		CutsceneItemGenre[] m_Genres;

		public CutsceneItemAttribute(string category, string label, params CutsceneItemGenre[] genres)
		{
			m_Category = category;
			m_Label = label;
			m_Genres = genres;
		}

		public string Category { get { return m_Category; } }
		public string Label { get { return m_Label; } }
		public CutsceneItemGenre[] Genres { get { return m_Genres; } }
	}
}
