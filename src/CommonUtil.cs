/*
 * Checks and spends the coin and jewel balances held in GLOBAL_SM. Each Use method spends only
 * when its Enough check passes, then asks the balance labels to refresh. A failed check publishes
 * a not-enough message for the UI unless msg is false.
 */
using UniRx;

public static class CommonUtil
{
    public static bool EnoughCoin(int value, bool msg = true)
    {
        if (game.define.GLOBAL_SM.coinCnt >= value)
            return true;

        if (msg)
        {
            MessageBroker.Default.Publish(new UIMsg.NotEnoughCoin());
        }

        return false;
    }

    public static bool UseCoin(int value, bool msg = true)
    {
        if (EnoughCoin(value, msg))
        {
            // A value equal to the balance passes and leaves it at zero.
            game.define.GLOBAL_SM.coinCnt -= value;
            TextJewelCoin.Change();

            return true;
        }

        return false;
    }

    public static bool EnoughJwel(int value, bool msg = true)
    {
        if (game.define.GLOBAL_SM.JewelCnt >= value)
            return true;

        if (msg)
        {
            MessageBroker.Default.Publish(new UIMsg.NotEnoughJewl());
        }

        return false;
    }

    public static bool UseJwel(int value, bool msg = true)
    {
        if (EnoughJwel(value, msg))
        {
            game.define.GLOBAL_SM.JewelCnt -= value;
            TextJewelCoin.Change();

            return true;
        }

        return false;
    }
}
