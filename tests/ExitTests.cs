using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("ElneVex.Tests.ExitLast", "ElneVex.Tests")]

namespace ElneVex.Tests
{
    /// <summary>
    /// Under Mono the program's awaits no longer come back to the forms' thread once
    /// Application.Exit has run in the process, so the test that exits runs after all others.
    /// </summary>
    public class ExitLast : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName.EndsWith("exit"));
        }
    }

    [Collection("exit")]
    public class ExitTests
    {
        [Fact]
        public void CancelAsksAndExits()
        {
            StandIns.StopNCALayer();
            Ui.Run(async () =>
            {
                var progress = new SigningProgressForm(Ui.NewFile("report.txt", "text"), "", "report.txt", true, false, new string[0]);
                progress.Show();
                var close = Ui.Get<Button>(progress, "buttonClose");
                var question = Ui.Answer("MessageBoxForm", DialogResult.Yes);
                Ui.Get<Button>(progress, "buttonCancel").PerformClick();
                Assert.Equal("Отменить и закрыть", await question);
                await Ui.Until(() => progress.IsDisposed ? progress : null);
                // The run goes on to its end behind the closed window; it must not overlap the next.
                await Ui.Until(() => close.Enabled ? close : null);
            });
        }
    }
}
