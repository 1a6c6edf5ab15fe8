/*
 * Checks that a status check is answered by its own test.
 */
using System.Collections.Generic;
using Assets.Core.InternetStatusService.Services.Enums;
using Assets.Core.InternetStatusService.Services.Interfaces;
using Xunit;

namespace Tests.Core
{
    public class InternetStatusServiceTests : ProgramTest
    {
        [Fact]
        public void EachCheckIsAnsweredByItsOwnTest()
        {
            Boot(0.1f);
            var service = Get<IInternetStatusService>();
            // A first check is run and given time to settle, so the second check starts after it.
            service.Check();
            Frames(0.1f);
            var answers = new List<InternetStatus>();

            // The answer is not given at once; it comes only after frames pass, exactly once, as
            // NotReachable.
            service.Check().Then(answers.Add);
            Assert.Empty(answers);
            Frames(0.1f);

            Assert.Equal(new[] { InternetStatus.NotReachable }, answers);
        }
    }
}
