// The Bank scene: the bank counter (UIBank) and its window control. The deposit, withdraw and change-password
// buttons call the counter as their On Click does; the deposit and withdraw tabs are one toggle group; the
// password change panel, the loading overlay and the (unused) settings window start hidden.
using UnityEngine;
using static Start.Scenes;

namespace Start
{
    public static class BankScene
    {
        public static void Build()
        {
            var bank = new GameObject("UIBank").AddComponent<UIBank>();
            bank.buttonDeposit = Button(bank.gameObject, "BankDeposit", bank.OnUserBankDeposit);
            bank.buttonWithdrawal = Button(bank.gameObject, "BankDraw", bank.OnUserBankDraw);
            bank.passHolder = Child(bank.gameObject, "passHolder", false);
            bank.buttonChangePass = Button(bank.passHolder, "BankChangePass", bank.OnUserChangeSecondPass);
            bank.depositTog = Child(bank.gameObject, "depositTog").AddComponent<UIToggle>();
            bank.withdrawalTog = Child(bank.gameObject, "withdrawalTog").AddComponent<UIToggle>();
            bank.depositTog.group = bank.withdrawalTog.group = 1;

            var windows = new GameObject("BankWindowControl").AddComponent<BankWindowControl>();
            windows.holder = Child(windows.gameObject, "holder", false);
            windows.loading = Child(windows.gameObject, "loading", false);
            windows.windowSetting = Child(windows.holder, "windowSetting", false).AddComponent<WindowSetting>();
        }
    }
}
