/// <summary>
/// 消息
/// </summary>
public class Message
{
	/// <summary>
	/// name selects listeners in MsgDispatcher; sender and data pass through untouched.
	/// </summary>
	public string name;
	public object sender;
	public object data;

	public Message (string name, object sender, object data)
	{
		this.name = name;
		this.sender = sender;
		this.data = data;
	}
}
