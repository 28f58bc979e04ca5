// Stand-in for the Adman ad SDK's types that its delegates and IAdmanSource name: empty.
namespace Adman
{
	public class AdmanData { }
	public class AdmanId { }
	public class UserId { }
}
