using Xunit;
namespace BRARERIX.Tests.Launcher;
public class FrmMainTests
{
    [Fact]
    public void Smoke() { Assert.True(true); }
}
