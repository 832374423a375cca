using Xunit;

namespace Tests {
    public class DocumentLogicTests : IClassFixture<DmsFixture> {
        readonly DmsFixture dms;

        public DocumentLogicTests(DmsFixture dms) {
            this.dms = dms;
        }

        [Fact]
        public void TestConnectionAcceptsTheServersKeyOnly() {
            Assert.True(dms.Logic().testConnection());
            Assert.False(dms.Logic("wrong-key").testConnection());
        }
    }
}
