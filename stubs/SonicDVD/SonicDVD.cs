// Stands in for SonicDVD, the automation library of the maker's DVD authoring program, which is not installed here.
using System.Collections;

namespace SonicDVD
{
	public interface IFileList
	{
		void Add(string bstrFile);
	}

	/// <summary>A list of file names for a slide show.</summary>
	public class FileListClass : IFileList
	{
		private ArrayList m_files = new ArrayList();

		public void Add(string bstrFile)
		{
			m_files.Add(bstrFile);
		}
	}

	/// <summary>Keeps the project settings and files handed to the authoring program.</summary>
	public class MyDVDCommClass
	{
		private int m_projectType;
		private int m_tvStandard;
		private string[] m_movies;
		private string[] m_titles;
		private IFileList m_slideShow;

		public void SetProjectType(int nType) { m_projectType = nType; }
		public void SetTVStandard(int nStandard) { m_tvStandard = nStandard; }

		public void ImportMoviesWithTitles(string[] files, string[] titles)
		{
			m_movies = files;
			m_titles = titles;
		}

		public void SlideShow(IFileList files)
		{
			m_slideShow = files;
		}
	}
}
