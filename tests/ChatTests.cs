using Xunit;

public class ChatTests
{
    [Fact]
    public void SendLimitAllowsFivePerMinuteAndTwentyPerTenMinutes()
    {
        using var game = new GameRun();
        var validator = game.New("ChatTimeValidator");
        game.Do("wait 5");
        int firstMinute = 0, total = 0, firstWait = -1;
        for (int second = 5; second < 600; second += 5)
        {
            if (validator.IsCanSendNextMsg())
            {
                total++;
                if (second < 60) firstMinute++;
            }
            else if (firstWait < 0) firstWait = validator.WaitingTimeForNextMsg;
            game.Do("wait 5");
        }
        Assert.Equal(5, firstMinute);
        Assert.InRange(firstWait, 29, 30);
        Assert.Equal(20, total);
        Assert.True(validator.IsCanSendNextMsg());
    }
}
