using com.quanera.tools;

/// <summary>
/// 全局消息中心
/// </summary>
public class MsgCenter
{
	public static readonly MsgDispatcher instance = new MsgDispatcher ();
}
