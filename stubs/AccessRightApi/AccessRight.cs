// Stands in for AccessRightApi, the maker's file-system ACL helper; Windows access rights do not apply here.
namespace AccessRightApi
{
	public class AccessRight
	{
		/// <summary>Changes no permission and returns as done.</summary>
		public static void AddAccessRights(string path, string account, uint rights)
		{
		}
	}
}
