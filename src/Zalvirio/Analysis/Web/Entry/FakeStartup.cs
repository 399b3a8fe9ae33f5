namespace Zalvirio.Analysis.Web.Entry;
/// <summary>
/// 表示一个伪造的启动类。
/// </summary>
public class FakeStartup
{
}
