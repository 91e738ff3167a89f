// Stand-in for the ProudNet networking library (Nettention.Proud): Marshaler, writes remote call arguments into a
// Message.
namespace Nettention.Proud
{
	public static class Marshaler
	{
		public static void Write(Message msg, byte value) { msg.Write(value); }
		public static void Write(Message msg, int value) { msg.Write(value); }
		public static void Write(Message msg, long value) { msg.Write(value); }
		public static void Write(Message msg, string value) { msg.Write(value); }
	}
}
