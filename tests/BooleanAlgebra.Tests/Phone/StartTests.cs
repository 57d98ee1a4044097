using System.Linq;
using BooleanAlgebra.Pages;
using Xunit;
using static BooleanAlgebra.Tests.Phone.Ui;

namespace BooleanAlgebra.Tests.Phone
{
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture _app;

        public StartTests(AppFixture app) => _app = app;

        [Fact]
        public void LaunchShowsTheMainMenu()
        {
            Assert.IsType<BooleanAlgebra.Droid.MainActivity>(_app.Activity);
            var texts = Texts(Screen);
            System.Console.Error.WriteLine(string.Join("|", texts));
        }
    }
}
