using System.Text;

namespace IapResponse
{
	/// <summary>
	/// A product in the store plugin's reply. validity is above 0 while a bought product can still
	/// be restored; startDate is when it was bought.
	/// </summary>
	[System.Serializable]
	public class Product
	{
		public string id;
		public string startDate;
		public int validity;

		public string ToString()
		{
			StringBuilder builder = new StringBuilder("[Product]\n");
			builder.Append("id: " + id + "\n");
			builder.Append("startDate: " + startDate + "\n");
			builder.Append("validity: " + validity + "\n");

			return builder.ToString();
		}
	}
}
