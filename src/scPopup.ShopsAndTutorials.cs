public partial class scPopup : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Opens the magic shop unless another popup is showing. It looks up six item slots by 1-based
    /// scene names and writes each slot's price from PETESSTORE_PRICE. For each owned item it hides
    /// the buy button and swaps the picture to its selected sprite. Slots 0 to 5 map in order to
    /// HOLD_PLUS, HIGHLIGHT, LIFEUP, COINUP, FLIP and SCOREUP.
    /// </summary>
    public void DrawMagicShoppopup()
    {
        c_util.N_LOG("DrawMagicShoppopup");
        // Most Draw methods here start with this guard: while bShowpopup is set, no second popup
        // is opened and nothing else in the method runs.
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        // CallPopup has to run before the GameObject.Find lookups below. GameObject.Find only
        // returns active objects already in the scene, so the popup's slots must exist first.
        this.CallPopup(game.define.GAME_STATE.POPUP_MAGICSHOP, "13_magicshop");
        // Each time the shop opens, the page index goes back to the first page.
        this.magicshopPage = 0;
        this.magic_buy_btn = null;
        this.magic_item = null;
        this.magic_item_pic = null;
        // Fresh six-element arrays are built on every open. Index i holds the objects whose names
        // end in i+1, so index 0 holds btn_buy_1, magic_item_1 and magic_item_pic_1.
        this.magic_buy_btn = new UnityEngine.GameObject[6];
        this.magic_item = new UnityEngine.GameObject[6];
        this.magic_item_pic = new UnityEngine.GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            this.magic_buy_btn[i] = UnityEngine.GameObject.Find("btn_buy_" + (i + 1));
            this.magic_item[i] = UnityEngine.GameObject.Find("magic_item_" + (i + 1));
            this.magic_item_pic[i] = UnityEngine.GameObject.Find("magic_item_pic_" + (i + 1));
            // The price goes into the first UILabel found under the buy button. Every btn_buy_1 to
            // btn_buy_6 must exist with a UILabel below it, and PETESSTORE_PRICE needs at least
            // six entries, or this line throws.
            this.magic_buy_btn[i].GetComponentInChildren<UILabel>().text = game.define.SHOP.PETESSTORE_PRICE[i].ToString();
        }
        // For an owned item, its buy button is hidden and its picture switches to the "_sel"
        // sprite. The same pattern repeats for each slot below.
        if (game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.HOLD_PLUS])
        {
            this.magic_buy_btn[0].SetActive(false);
            this.magic_item_pic[0].GetComponent<UISprite>().spriteName = "bg_magicshop_holdplus_Sel";
        }
        if (game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.HIGHLIGHT])
        {
            this.magic_buy_btn[1].SetActive(false);
            this.magic_item_pic[1].GetComponent<UISprite>().spriteName = "bg_magicshop_hightlight_sel";
        }
        // LIFEUP counts as owned if any of the three energy flags is on or it was bought. Only
        // MORE_ENERGY_ON also writes SHOP_PURCHASED[LIFEUP] to true, so later checks of that flag,
        // such as in DrawLifeStorepopup, see it as bought. ONEDAY_ENERGY_ON and INFINITE_ENERGY_ON
        // do not write it.
        if (game.define.SHOP.MORE_ENERGY_ON || game.define.SHOP.ONEDAY_ENERGY_ON || game.define.SHOP.INFINITE_ENERGY_ON || game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.LIFEUP])
        {
            if (game.define.SHOP.MORE_ENERGY_ON)
            {
                game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.LIFEUP] = true;
            }
            this.magic_buy_btn[2].SetActive(false);
            this.magic_item_pic[2].GetComponent<UISprite>().spriteName = "bg_magicshop_lifeup_Sel";
        }
        if (game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.COINUP])
        {
            this.magic_buy_btn[3].SetActive(false);
            this.magic_item_pic[3].GetComponent<UISprite>().spriteName = "bg_magicshop_coinup_sel";
        }
        if (game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.FLIP])
        {
            this.magic_buy_btn[4].SetActive(false);
            this.magic_item_pic[4].GetComponent<UISprite>().spriteName = "bg_magicshop_flip_sel";
        }
        if (game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.SCOREUP])
        {
            this.magic_buy_btn[5].SetActive(false);
            this.magic_item_pic[5].GetComponent<UISprite>().spriteName = "bg_magicshop_scoreup_sel";
        }
        // Slots 3, 4 and 5 are deactivated here, and slot 2 right after. Only slots 0 and 1 stay
        // visible, whatever was owned, so sprite changes on slots 2 to 5 have no visible effect.
        for (int j = 3; j < 6; j++)
        {
            this.magic_item[j].SetActive(false);
        }
        this.magic_item[2].SetActive(false);
    }

    /// <summary>
    /// Picks one of two heart-shop layouts by CONST_VALUE.LIFE_STORE_UPDATE. With the flag set, it
    /// opens a three-button layout priced from LIFESTORE_UPDATE_PRICE, and nothing opens at all
    /// under infinite energy. Otherwise it opens a six-button layout priced from LIFESTORE_PRICE,
    /// hides buttons by energy state and hides one of two login buttons.
    /// </summary>
    public void DrawLifeStorepopup()
    {
        c_util.N_LOG("DrawLifeStorepopup");
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        // In the update layout, INFINITE_ENERGY_ON stops the popup from opening at all. In the
        // six-button layout it instead hides every button.
        if (game.define.CONST_VALUE.LIFE_STORE_UPDATE)
        {
            if (game.define.SHOP.INFINITE_ENERGY_ON)
            {
                return;
            }
            this.CallPopup(game.define.GAME_STATE.POPUP_HEARTSHOP, "14_heartshop 2");
            this.life_buy_btn = null;
            this.life_buy_btn = new UnityEngine.GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                this.life_buy_btn[i] = UnityEngine.GameObject.Find("Price_btn0" + (i + 1));
            }
            for (int j = 0; j < 3; j++)
            {
                // Prices are read at offset j+6: Price_btn01 shows LIFESTORE_UPDATE_PRICE[6] and
                // Price_btn03 shows index 8. The array therefore needs at least nine entries.
                UnityEngine.GameObject.Find("Price_btn0" + (j + 1) + "/label_price").GetComponent<UILabel>().text = game.define.SHOP.LIFESTORE_UPDATE_PRICE[j + 6].ToString();
            }
            // The update layout ends here, so energy-based button hiding and login-button handling
            // apply only to the six-button layout.
            return;
        }
        this.CallPopup(game.define.GAME_STATE.POPUP_HEARTSHOP, "14_heartshop");
        this.life_buy_btn = null;
        this.life_buy_btn = new UnityEngine.GameObject[6];
        for (int k = 0; k < 6; k++)
        {
            // Names are padded with a literal "0": k = 0 gives Price_btn01 and k = 5 gives
            // Price_btn06. This naming only holds up to nine buttons.
            this.life_buy_btn[k] = UnityEngine.GameObject.Find("Price_btn0" + (k + 1));
        }
        for (int l = 0; l < 6; l++)
        {
            // Price labels use 0-based suffixes, unlike the buttons: label_price_heart0 to
            // label_price_heart5 take LIFESTORE_PRICE[0] to [5].
            UnityEngine.GameObject.Find("label_price_heart" + l).GetComponent<UILabel>().text = game.define.SHOP.LIFESTORE_PRICE[l].ToString();
        }
        // Checked strongest first, and only one branch runs. Infinite energy hides all six
        // buttons. One-day energy hides indices 0 to 4, leaving only Price_btn06. More energy or
        // an owned LIFEUP hides only index 3, Price_btn04.
        if (game.define.SHOP.INFINITE_ENERGY_ON)
        {
            for (int m = 0; m < 6; m++)
            {
                this.life_buy_btn[m].SetActive(false);
            }
        }
        else if (game.define.SHOP.ONEDAY_ENERGY_ON)
        {
            for (int n = 0; n < 5; n++)
            {
                this.life_buy_btn[n].SetActive(false);
            }
        }
        else if (game.define.SHOP.MORE_ENERGY_ON || game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.LIFEUP])
        {
            this.life_buy_btn[3].SetActive(false);
        }
        // Exactly one login button is deactivated: btn_login when logged in, blue_btn_login
        // otherwise.
        if (game.define.GLOBAL_SM.bLogin)
        {
            UnityEngine.GameObject.Find("btn_login").SetActive(false);
            return;
        }
        UnityEngine.GameObject.Find("blue_btn_login").SetActive(false);
    }

    /// <summary>
    /// Chooses one of two connection-lost prefabs by bAbusing, then clears the flag. The next
    /// connection-lost popup uses the normal variant unless the flag is set again.
    /// </summary>
    public void DrawConnectionlostpopup()
    {
        c_util.N_LOG("DrawConnectionlostpopup");
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        if (!game.define.GLOBAL_SM.bAbusing)
        {
            this.CallPopup(game.define.GAME_STATE.POPUP_CONNECTIONLOST, "15_connectionlost");
        }
        else
        {
            this.CallPopup(game.define.GAME_STATE.POPUP_CONNECTIONLOST, "15_connectionlost2");
        }
        // The flag is cleared only when the method got past the bShowpopup guard. If another popup
        // blocked it, bAbusing stays set for the next call.
        game.define.GLOBAL_SM.bAbusing = false;
    }

    public void DrawReloadpopup()
    {
        c_util.N_LOG("DrawReloadpopup");
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        // Loading state is switched off before the reload popup is opened.
        this.setLoading(false);
        this.CallPopup(game.define.GAME_STATE.POPUP_RELOAD, "ReloadPopup");
        // bAbusing is cleared here too, so a later connection-lost popup shows the normal variant.
        game.define.GLOBAL_SM.bAbusing = false;
        // Maps the command string to a message. reload_0, reload_5 and reload_6 share the
        // server-error text, and reload_1 to reload_4 each have their own. Any other value,
        // including null, matches no case and leaves the label as the prefab has it.
        switch (game.define.GLOBAL_SM.str_ca_Command)
        {
            case "reload_0":
            case "reload_5":
            case "reload_6":
                // Parts are joined with Environment.NewLine, so each message shows as three lines
                // in the label.
                UnityEngine.GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text = "The app will restart due to" + System.Environment.NewLine + "an error that has occured while" + System.Environment.NewLine + "connecting to the servers.";
                break;
            case "reload_1":
                UnityEngine.GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text = "You are currently logged in" + System.Environment.NewLine + "on another computer." + System.Environment.NewLine + "This page will be refreshed.";
                break;
            case "reload_2":
                UnityEngine.GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text = "You are currently logged in both the web and" + System.Environment.NewLine + "mobile versions of Solitaire in Wonderland." + System.Environment.NewLine + "The app will restart.";
                break;
            case "reload_3":
                UnityEngine.GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text = "You are currently logged in both the web and" + System.Environment.NewLine + "mobile versions of Solitaire in Wonderland." + System.Environment.NewLine + "This page will be refreshed.";
                break;
            case "reload_4":
                UnityEngine.GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text = "You are currently logged in" + System.Environment.NewLine + "on another mobile device. " + System.Environment.NewLine + "The app will restart.";
                break;
        }
        // The command is consumed after use, so a later reload popup never reuses an old message
        // unless str_ca_Command is set again.
        game.define.GLOBAL_SM.str_ca_Command = null;
    }

    /// <summary>
    /// Opens the game-update popup when no other popup is showing.
    /// </summary>
    public void DrawGameupdate()
    {
        c_util.N_LOG("DrawGameupdate");
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(game.define.GAME_STATE.POPUP_GAMEUPDATE, "16_gameupdate");
    }

    /// <summary>
    /// Opens the magic shop tutorial popup when no other popup is showing.
    /// </summary>
    public void DrawTutorialMagicshop()
    {
        c_util.N_LOG("DrawTutorialMagicshop");
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(game.define.GAME_STATE.POPUP_TUTORIAL_MAGICSHOP, "17_tutorial_magicshop");
    }

    /// <summary>
    /// Shows the help page stored for the selected level in tuto_level. The stored value is a
    /// 0-based index into Tutorial_help. All pages and the arrow bar are hidden first, then the
    /// chosen page is shown and bShow_Tutorial records that this level's tutorial was displayed.
    /// </summary>
    public void DrawTutorialHelp()
    {
        c_util.N_LOG("DrawTutorialHelp");
        // This check runs before the bShowpopup guard. At max_level 6 outside INGAME, the
        // highlight popup opens even while another popup is showing, because
        // DrawTutorialHelpHighlight has no guard.
        if (game.define.GLOBAL_SM.max_level == 6 && game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.INGAME)
        {
            this.DrawTutorialHelpHighlight();
            return;
        }
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        // Levels without an entry in tuto_level get no popup.
        if (!game.define.GLOBAL_SM.tuto_level.ContainsKey(game.define.GLOBAL_SM.select_level))
        {
            return;
        }
        this.CallPopup(game.define.GAME_STATE.POPUP_TUTORIAL_HELP, "18_tutorial_help");
        // While b_PopupClick is true, the "tuto_help" branch of TutorialHelpClick returns without
        // queuing another help popup.
        Game.b_PopupClick = true;
        if (this.Tutorial_help != null)
        {
            // Clearing uses nTutorial_Total_Count as the length, so the old array must have at
            // least that many slots. The array is then dropped and rebuilt below.
            for (int i = 0; i < game.define.GLOBAL_SM.nTutorial_Total_Count; i++)
            {
                this.Tutorial_help[i] = null;
            }
            this.Tutorial_help = null;
        }
        if (this.Tutorial_Arrow != null)
        {
            this.Tutorial_Arrow = null;
        }
        if (this.Tutorial_Arrow_L != null)
        {
            this.Tutorial_Arrow_L = null;
        }
        if (this.Tutorial_Arrow_R != null)
        {
            this.Tutorial_Arrow_R = null;
        }
        if (this.Tutorial_Count != null)
        {
            this.Tutorial_Count = null;
        }
        this.Tutorial_help = new UnityEngine.GameObject[game.define.GLOBAL_SM.nTutorial_Total_Count];
        // Page names are 1-based and two digits: j = 0 gives help_01, j = 8 gives help_09, j = 9
        // gives help_10. Each page is found before it is hidden, since GameObject.Find skips
        // inactive objects.
        for (int j = 0; j < game.define.GLOBAL_SM.nTutorial_Total_Count; j++)
        {
            if (j < 9)
            {
                this.Tutorial_help[j] = UnityEngine.GameObject.Find("help_0" + (j + 1));
            }
            else
            {
                this.Tutorial_help[j] = UnityEngine.GameObject.Find("help_" + (j + 1));
            }
            this.Tutorial_help[j].SetActive(false);
        }
        // The arrow's children are looked up before help_arrow is deactivated. Once the parent is
        // inactive, GameObject.Find would no longer return them.
        this.Tutorial_Arrow = UnityEngine.GameObject.Find("help_arrow");
        this.Tutorial_Arrow_L = UnityEngine.GameObject.Find("help_arrow/arrow_l");
        this.Tutorial_Arrow_R = UnityEngine.GameObject.Find("help_arrow/arrow_r");
        this.Tutorial_Count = UnityEngine.GameObject.Find("help_arrow/label_page");
        this.Tutorial_Arrow.SetActive(false);
        int page = game.define.GLOBAL_SM.tuto_level[game.define.GLOBAL_SM.select_level];
        // Page 0 starts the five-page sequence: arrow bar on, left arrow hidden, counter shown,
        // total 5. TutorialHelpClick then steps through indices 0 to 4. Any other page is shown
        // alone with the arrow bar hidden.
        if (page == 0)
        {
            this.Tutorial_Arrow.SetActive(true);
            this.Tutorial_Arrow_L.SetActive(false);
            this.nTutorial_TotalCount = 5;
            this.Tutorial_Count.SetActive(true);
        }
        this.Tutorial_help[page].SetActive(true);
        game.define.GLOBAL_SM.bShow_Tutorial[game.define.GLOBAL_SM.select_level] = true;
        // Outside the game scene, the lobby's "able" object is stored, bShow_tutoable is set and
        // tuto_cnt restarts at 0.
        if (game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.INGAME)
        {
            this.lobby_tutoable = null;
            this.lobby_tutoable = UnityEngine.GameObject.Find("able");
            this.bShow_tutoable = true;
            this.tuto_cnt = 0;
        }
    }

    /// <summary>
    /// Opens the help popup without a bShowpopup check and hides every page and the arrow bar. It
    /// shows only index 28, which is help_29, so nTutorial_Total_Count must be at least 29.
    /// Tutorial_Arrow_L, Tutorial_Arrow_R and Tutorial_Count are not touched and keep their earlier
    /// references.
    /// </summary>
    public void DrawTutorialHelpHighlight()
    {
        c_util.N_LOG("DrawTutorialHelpHighlight");
        this.CallPopup(game.define.GAME_STATE.POPUP_TUTORIAL_HELP, "18_tutorial_help");
        if (this.Tutorial_help != null)
        {
            for (int i = 0; i < game.define.GLOBAL_SM.nTutorial_Total_Count; i++)
            {
                this.Tutorial_help[i] = null;
            }
            this.Tutorial_help = null;
        }
        if (this.Tutorial_Arrow != null)
        {
            this.Tutorial_Arrow = null;
        }
        this.Tutorial_help = new UnityEngine.GameObject[game.define.GLOBAL_SM.nTutorial_Total_Count];
        for (int j = 0; j < game.define.GLOBAL_SM.nTutorial_Total_Count; j++)
        {
            if (j < 9)
            {
                this.Tutorial_help[j] = UnityEngine.GameObject.Find("help_0" + (j + 1));
            }
            else
            {
                this.Tutorial_help[j] = UnityEngine.GameObject.Find("help_" + (j + 1));
            }
            this.Tutorial_help[j].SetActive(false);
        }
        this.Tutorial_Arrow = UnityEngine.GameObject.Find("help_arrow");
        this.Tutorial_Arrow.SetActive(false);
        this.Tutorial_help[28].SetActive(true);
    }

    /// <summary>
    /// Routes a click by the clicked object's tag. "tuto_arrow_l" and "tuto_arrow_r" move one help
    /// page by checking which page is active. Pages 0 to 4 use fixed steps that set nTutorial_Count
    /// to the new 1-based page number. "tuto_help" queues the help popup, and any other tag does
    /// nothing.
    /// </summary>
    public void TutorialHelpClick(UnityEngine.GameObject _obj)
    {
        string m_tag = _obj.tag;
        if (m_tag.ToString().Equals("tuto_arrow_l"))
        {
            // Each branch returns after one step. The page it just activated is therefore never
            // matched by a later check in the same click.
            if (this.Tutorial_help[4].activeSelf)
            {
                this.Tutorial_help[4].SetActive(false);
                this.Tutorial_help[3].SetActive(true);
                this.Tutorial_Arrow_R.SetActive(true);
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count = 4;
                // The counter text is "0" + count + "/0" + total: count 4 with total 5 gives
                // "04/05". Both values must be single digits for this to read right.
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                // Entering index 3 (help_04) from either side rebuilds its three sub-objects,
                // hides the last two and resets tuto_cnt and tuto_idx to 0. This restarts that
                // page's sub-steps.
                if (this.ingame_tutoable5 != null)
                {
                    this.ingame_tutoable5 = null;
                }
                if (this.ingame_tutoable5 == null)
                {
                    this.ingame_tutoable5 = new UnityEngine.GameObject[3];
                    this.ingame_tutoable5[0] = UnityEngine.GameObject.Find("help_04/01");
                    this.ingame_tutoable5[1] = UnityEngine.GameObject.Find("help_04/02");
                    this.ingame_tutoable5[2] = UnityEngine.GameObject.Find("help_04/03");
                    if (this.ingame_tutoable5[1] != null)
                    {
                        this.ingame_tutoable5[1].SetActive(false);
                    }
                    if (this.ingame_tutoable5[2] != null)
                    {
                        this.ingame_tutoable5[2].SetActive(false);
                    }
                }
                this.tuto_cnt = 0;
                this.tuto_idx = 0;
                return;
            }
            if (this.Tutorial_help[3].activeSelf)
            {
                if (this.Tutorial_help[3] != null)
                {
                    this.Tutorial_help[3].SetActive(false);
                }
                if (this.Tutorial_help[2] != null)
                {
                    this.Tutorial_help[2].SetActive(true);
                }
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count = 3;
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                // Same restart for index 2 (help_03): two sub-objects, with the second hidden and
                // the counters reset.
                if (this.ingame_tutoable4 != null)
                {
                    this.ingame_tutoable4 = null;
                }
                if (this.ingame_tutoable4 == null)
                {
                    this.ingame_tutoable4 = new UnityEngine.GameObject[2];
                    this.ingame_tutoable4[0] = UnityEngine.GameObject.Find("help_03/01");
                    this.ingame_tutoable4[1] = UnityEngine.GameObject.Find("help_03/02");
                    if (this.ingame_tutoable4[1] != null)
                    {
                        this.ingame_tutoable4[1].SetActive(false);
                    }
                }
                this.tuto_idx = 0;
                this.tuto_cnt = 0;
                return;
            }
            if (this.Tutorial_help[2].activeSelf)
            {
                if (this.Tutorial_help[2] != null)
                {
                    this.Tutorial_help[2].SetActive(false);
                }
                if (this.Tutorial_help[1] != null)
                {
                    this.Tutorial_help[1].SetActive(true);
                }
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count = 2;
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                return;
            }
            if (this.Tutorial_help[1].activeSelf)
            {
                if (this.Tutorial_help[1] != null)
                {
                    this.Tutorial_help[1].SetActive(false);
                }
                if (this.Tutorial_help[0] != null)
                {
                    this.Tutorial_help[0].SetActive(true);
                }
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count = 1;
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                // On the first page the left arrow is hidden again, since there is no earlier
                // page.
                this.Tutorial_Arrow_L.SetActive(false);
                return;
            }
            // Pages above index 4 are reached only while bTutorial_Help is set, as after
            // DrawIngameHelp. The loop keeps the highest active index, hides it and, for 8 or 6,
            // shows the page two below. The count goes down by one and is clamped at 0.
            if (game.define.GLOBAL_SM.bTutorial_Help)
            {
                int page = 0;
                for (int i = 0; i < game.define.GLOBAL_SM.nTutorial_Total_Count; i++)
                {
                    if (this.Tutorial_help[i].activeSelf)
                    {
                        page = i;
                    }
                }
                this.Tutorial_help[page].SetActive(false);
                if (page == 8 || page == 6)
                {
                    this.Tutorial_help[page - 2].SetActive(true);
                }
                this.Tutorial_Arrow_R.SetActive(true);
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count--;
                if (this.nTutorial_Count < 0)
                {
                    this.nTutorial_Count = 0;
                }
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                return;
            }
        }
        else if (m_tag.ToString().Equals("tuto_arrow_r"))
        {
            if (this.Tutorial_help[0].activeSelf)
            {
                if (this.Tutorial_help[0] != null)
                {
                    this.Tutorial_help[0].SetActive(false);
                }
                if (this.Tutorial_help[1] != null)
                {
                    this.Tutorial_help[1].SetActive(true);
                }
                // Leaving the first page shows the left arrow again, which was hidden on page 0.
                this.Tutorial_Arrow_L.SetActive(true);
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count = 2;
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                return;
            }
            if (this.Tutorial_help[1].activeSelf)
            {
                if (this.Tutorial_help[1] != null)
                {
                    this.Tutorial_help[1].SetActive(false);
                }
                if (this.Tutorial_help[2] != null)
                {
                    this.Tutorial_help[2].SetActive(true);
                }
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count = 3;
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                if (this.ingame_tutoable4 != null)
                {
                    this.ingame_tutoable4 = null;
                }
                if (this.ingame_tutoable4 == null)
                {
                    this.ingame_tutoable4 = new UnityEngine.GameObject[2];
                    this.ingame_tutoable4[0] = UnityEngine.GameObject.Find("help_03/01");
                    this.ingame_tutoable4[1] = UnityEngine.GameObject.Find("help_03/02");
                    if (this.ingame_tutoable4[1] != null)
                    {
                        this.ingame_tutoable4[1].SetActive(false);
                    }
                }
                this.tuto_idx = 0;
                this.tuto_cnt = 0;
                return;
            }
            if (this.Tutorial_help[2].activeSelf)
            {
                if (this.Tutorial_help[2] != null)
                {
                    this.Tutorial_help[2].SetActive(false);
                }
                if (this.Tutorial_help[3] != null)
                {
                    this.Tutorial_help[3].SetActive(true);
                }
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count = 4;
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                if (this.ingame_tutoable5 != null)
                {
                    this.ingame_tutoable5 = null;
                }
                if (this.ingame_tutoable5 == null)
                {
                    this.ingame_tutoable5 = new UnityEngine.GameObject[3];
                    this.ingame_tutoable5[0] = UnityEngine.GameObject.Find("help_04/01");
                    this.ingame_tutoable5[1] = UnityEngine.GameObject.Find("help_04/02");
                    this.ingame_tutoable5[2] = UnityEngine.GameObject.Find("help_04/03");
                    if (this.ingame_tutoable5[1] != null)
                    {
                        this.ingame_tutoable5[1].SetActive(false);
                    }
                    if (this.ingame_tutoable5[2] != null)
                    {
                        this.ingame_tutoable5[2].SetActive(false);
                    }
                }
                this.tuto_cnt = 0;
                this.tuto_idx = 0;
                return;
            }
            if (this.Tutorial_help[3].activeSelf)
            {
                if (this.Tutorial_help[3] != null)
                {
                    this.Tutorial_help[3].SetActive(false);
                }
                if (this.Tutorial_help[4] != null)
                {
                    this.Tutorial_help[4].SetActive(true);
                }
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count = 5;
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                // Index 4 is the last of the five level-tutorial pages, so the right arrow is
                // hidden there. In the in-game help (bTutorial_Help), the sequence goes on to
                // index 6.
                if (!game.define.GLOBAL_SM.bTutorial_Help)
                {
                    this.Tutorial_Arrow_R.SetActive(false);
                    return;
                }
                this.Tutorial_Arrow_R.SetActive(true);
                return;
            }
            else if (game.define.GLOBAL_SM.bTutorial_Help)
            {
                int page = 0;
                for (int j = 0; j < game.define.GLOBAL_SM.nTutorial_Total_Count; j++)
                {
                    if (this.Tutorial_help[j].activeSelf)
                    {
                        page = j;
                    }
                }
                this.Tutorial_help[page].SetActive(false);
                if (page == 4 || page == 6)
                {
                    this.Tutorial_help[page + 2].SetActive(true);
                }
                if (page == 6)
                {
                    this.Tutorial_Arrow_R.SetActive(false);
                }
                else
                {
                    this.Tutorial_Arrow_R.SetActive(true);
                }
                this.Tutorial_Count.SetActive(true);
                this.nTutorial_Count++;
                if (this.nTutorial_Count > this.nTutorial_TotalCount)
                {
                    this.nTutorial_Count = this.nTutorial_TotalCount;
                }
                this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + this.nTutorial_Count + "/0" + this.nTutorial_TotalCount;
                return;
            }
        }
        else if (m_tag.ToString().Equals("tuto_help"))
        {
            // The help popup is only queued into popupSequence, and only when none of these flags
            // is set. b_PopupClick is set by DrawTutorialHelp and DrawIngameHelp, so a help popup
            // that is already open blocks another.
            if (game.define.GLOBAL_SM.bShowpopup)
            {
                return;
            }
            if (Game.b_finish)
            {
                return;
            }
            if (Game.b_itemPlay)
            {
                return;
            }
            if (Game.b_GameStop)
            {
                return;
            }
            if (Game.b_PopupClick)
            {
                return;
            }
            if (Game.b_ItemPlaying)
            {
                return;
            }
            if (Game.b_SlidePopup)
            {
                return;
            }
            if (Game.b_ClearDelayTime)
            {
                return;
            }
            game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_TUTO_HELP);
        }
    }

    /// <summary>
    /// Opens the item-buy popup and sets B_ClockState. After a failed purchase it hides black_bg
    /// and clears b_FailBuyItem. It then shows one item image and its price by matching buyitemIdx
    /// against INGAME_ITEM_IID.
    /// </summary>
    public void DrawItembuy()
    {
        c_util.N_LOG("DrawItembuy");
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(game.define.GAME_STATE.POPUP_ITEMBUYPOPUP, "Itembuypopup");
        Game.B_ClockState = true;
        // black_bg is null-checked before use. b_FailBuyItem is reset either way, so the hide
        // happens once per failed purchase.
        if (Game.b_FailBuyItem)
        {
            if (black_bg != null)
            {
                black_bg.SetActive(false);
            }
            Game.b_FailBuyItem = false;
        }
        // INGAME_ITEM_IID[0] shows 03_hammer_1 with price [0], IID[1] shows 02_magicwand with [1],
        // and IID[2] shows 01_magnet with [2]. If nothing matches, the images and price label stay
        // as the prefab has them. All three image objects must be active for GameObject.Find to
        // return them.
        if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[0])
        {
            UnityEngine.GameObject.Find("01_magnet").SetActive(false);
            UnityEngine.GameObject.Find("02_magicwand").SetActive(false);
            UnityEngine.GameObject.Find("03_hammer_1").SetActive(true);
            UnityEngine.GameObject.Find("btn_buy/txt_price").GetComponentInChildren<UILabel>().text = game.define.SHOP.INGAME_ITEM_PRICE[0].ToString();
            return;
        }
        if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[1])
        {
            UnityEngine.GameObject.Find("01_magnet").SetActive(false);
            UnityEngine.GameObject.Find("02_magicwand").SetActive(true);
            UnityEngine.GameObject.Find("03_hammer_1").SetActive(false);
            UnityEngine.GameObject.Find("btn_buy/txt_price").GetComponentInChildren<UILabel>().text = game.define.SHOP.INGAME_ITEM_PRICE[1].ToString();
            return;
        }
        if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[2])
        {
            UnityEngine.GameObject.Find("01_magnet").SetActive(true);
            UnityEngine.GameObject.Find("02_magicwand").SetActive(false);
            UnityEngine.GameObject.Find("03_hammer_1").SetActive(false);
            UnityEngine.GameObject.Find("btn_buy/txt_price").GetComponentInChildren<UILabel>().text = game.define.SHOP.INGAME_ITEM_PRICE[2].ToString();
        }
    }

    /// <summary>
    /// Opens the help popup as POPUP_TUTO_HELP and sets bTutorial_Help, which turns on the
    /// step-by-two paging in TutorialHelpClick. It rebuilds the page references and shows page 0
    /// with seven pages in total.
    /// </summary>
    public void DrawIngameHelp()
    {
        c_util.N_LOG("DrawIngameHelp");
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(game.define.GAME_STATE.POPUP_TUTO_HELP, "18_tutorial_help");
        Game.b_PopupClick = true;
        game.define.GLOBAL_SM.bTutorial_Help = true;
        if (this.Tutorial_help != null)
        {
            for (int i = 0; i < game.define.GLOBAL_SM.nTutorial_Total_Count; i++)
            {
                this.Tutorial_help[i] = null;
            }
            this.Tutorial_help = null;
        }
        if (this.Tutorial_Arrow != null)
        {
            this.Tutorial_Arrow = null;
        }
        if (this.Tutorial_Arrow_L != null)
        {
            this.Tutorial_Arrow_L = null;
        }
        if (this.Tutorial_Arrow_R != null)
        {
            this.Tutorial_Arrow_R = null;
        }
        // The arrow and its children are found while help_arrow is still active. Only the left
        // arrow is hidden afterwards, so the whole bar stays usable.
        this.Tutorial_Arrow = UnityEngine.GameObject.Find("help_arrow");
        this.Tutorial_Arrow_L = UnityEngine.GameObject.Find("help_arrow/arrow_l");
        this.Tutorial_Arrow_R = UnityEngine.GameObject.Find("help_arrow/arrow_r");
        this.Tutorial_Count = UnityEngine.GameObject.Find("help_arrow/label_page");
        this.Tutorial_Arrow_L.SetActive(false);
        this.Tutorial_help = new UnityEngine.GameObject[game.define.GLOBAL_SM.nTutorial_Total_Count];
        for (int j = 0; j < game.define.GLOBAL_SM.nTutorial_Total_Count; j++)
        {
            if (j < 9)
            {
                this.Tutorial_help[j] = UnityEngine.GameObject.Find("help_0" + (j + 1));
            }
            else
            {
                this.Tutorial_help[j] = UnityEngine.GameObject.Find("help_" + (j + 1));
            }
            this.Tutorial_help[j].SetActive(false);
        }
        this.Tutorial_help[0].SetActive(true);
        this.Tutorial_Arrow.SetActive(true);
        this.Tutorial_Arrow_L.SetActive(false);
        // Seven pages match the in-game sequence of indices 0, 1, 2, 3, 4, 6 and 8. The counter
        // starts as "01/07".
        this.nTutorial_TotalCount = 7;
        this.Tutorial_Count.GetComponentInChildren<UILabel>().text = "01/0" + this.nTutorial_TotalCount;
        this.Tutorial_Count.SetActive(true);
    }

    /// <summary>
    /// Opens the settings popup and keeps the in-game or out-of-game section by CURRENT_STATE. Out
    /// of game it picks the login or logout button and the fanpage label. It then shows one button
    /// of each on/off pair to match BG_ON, EFF_ON and, out of game only, NOTI_ON.
    /// </summary>
    public void DrawOptionpopup()
    {
        c_util.N_LOG("DrawOptionpopup" + game.define.GLOBAL_SM.bShowpopup);
        if (game.define.GLOBAL_SM.bShowpopup)
        {
            return;
        }
        this.CallPopup(game.define.GAME_STATE.POPUP_SETTINGPOPUP, "Settingpopup");
        // INGAME, MESSAGECHANCEBOMB and MESSAGECONTINUE all count as in game. The same test
        // decides the early return below.
        if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.INGAME || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE)
        {
            UnityEngine.GameObject.Find("setting_outgame").SetActive(false);
        }
        else
        {
            UnityEngine.GameObject.Find("setting_ingame").SetActive(false);
            // Logged out, logoutBtn is hidden so loginBtn shows. Logged in, loginBtn is hidden.
            if (!game.define.GLOBAL_SM.bLogin)
            {
                UnityEngine.GameObject.Find("logoutBtn").SetActive(false);
            }
            else
            {
                UnityEngine.GameObject.Find("loginBtn").SetActive(false);
            }
            UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("btn_fanpage/txt_fanpage");
            // When CURRENT_STATE is 0, the label uses the txt_faq sprite at scale 86 by 43. Every
            // other out-of-game state uses txt_fanpage at 183 by 48.
            if (game.define.GAME_STATE.CURRENT_STATE == 0)
            {
                gameObject.GetComponent<UISprite>().spriteName = "txt_faq";
                gameObject.transform.localScale = new UnityEngine.Vector3(86f, 43f, 1f);
            }
            else
            {
                gameObject.GetComponent<UISprite>().spriteName = "txt_fanpage";
                gameObject.transform.localScale = new UnityEngine.Vector3(183f, 48f, 1f);
            }
        }
        // Index 0 holds the off button and index 1 the on button. All six are found before any is
        // hidden, because GameObject.Find skips inactive objects. With BG_ON true, music_off is
        // hidden and music_on stays visible.
        this.bgBtn = new UnityEngine.GameObject[2];
        this.bgBtn[0] = UnityEngine.GameObject.Find("music_off");
        this.bgBtn[1] = UnityEngine.GameObject.Find("music_on");
        this.effBtn = new UnityEngine.GameObject[2];
        this.effBtn[0] = UnityEngine.GameObject.Find("sound_off");
        this.effBtn[1] = UnityEngine.GameObject.Find("sound_on");
        this.notiBtn = new UnityEngine.GameObject[2];
        this.notiBtn[0] = UnityEngine.GameObject.Find("notification_off");
        this.notiBtn[1] = UnityEngine.GameObject.Find("notification_on");
        if (!game.define.GLOBAL_SM.BG_ON)
        {
            this.bgBtn[1].SetActive(false);
        }
        else
        {
            this.bgBtn[0].SetActive(false);
        }
        if (!game.define.GLOBAL_SM.EFF_ON)
        {
            this.effBtn[1].SetActive(false);
        }
        else
        {
            this.effBtn[0].SetActive(false);
        }
        // In game, the method returns here and the notification pair is left as the prefab has it.
        if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.INGAME || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECHANCEBOMB || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.MESSAGECONTINUE)
        {
            return;
        }
        if (!game.define.GLOBAL_SM.NOTI_ON)
        {
            this.notiBtn[1].SetActive(false);
            return;
        }
        this.notiBtn[0].SetActive(false);
    }
}
