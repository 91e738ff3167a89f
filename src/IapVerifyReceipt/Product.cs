using System.Text;

namespace IapVerifyReceipt
{
	/// <summary>
	/// A product in the store's receipt check: the store's product id and the transaction id.
	/// </summary>
	[System.Serializable]
	public class Product
	{
		public string product_id;
		public string tid;

		public string ToString()
		{
			StringBuilder builder = new StringBuilder("[Product]\n");
			builder.Append("product_id: " + product_id + "\n");
			builder.Append("tid: " + tid + "\n");

			return builder.ToString();
		}
	}
}
