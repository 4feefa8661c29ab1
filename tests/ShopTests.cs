/*
 * Tests drive the app through a Session that takes text commands. "scene" loads a scene, "set"
 * fills a field, "click" and "press" fire controls, and "show" returns the value an assertion
 * compares; Rows lists a list's children as "index state child=text". Most tests start from
 * AtShop, save shop items through SaveItem, and read them back from the item list, the receipt,
 * the JSON files in Data or the printed PDF. State that a later step depends on, such as saved
 * items or the count of starts, builds up only within one Session.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Loads scene 2 once and waits, so this load counts as the first start in
    /// TheThirdStartWithoutTheLicenceServerQuits.
    /// </summary>
    static Session AtShop()
    {
        var s = new Session();
        s.Do("scene 2");
        s.Do("wait");
        return s;
    }

    /// <summary>
    /// Opens the add view on every call, so each item starts from its own add form; after the save
    /// the add view is closed and the list view open, as the first test checks after two saves.
    /// </summary>
    static void SaveItem(Session s, string name, string price)
    {
        s.Do("click jsonReadWrite.AddItemView");
        s.Do("set jsonReadWrite.itemName " + name);
        s.Do("set jsonReadWrite.price " + price);
        s.Do("click jsonReadWrite.SaveToJson");
    }

    [Fact]
    public void ShopItemsAreSavedListedAndEdited()
    {
        using Session s = AtShop();
        // This click only checks that the add view opens; SaveItem clicks it again.
        s.Do("click jsonReadWrite.AddItemView");
        Assert.Equal("active", s.Do("show jsonReadWrite.AddItemViews"));
        SaveItem(s, "Coffee", "40");
        SaveItem(s, "Tea", "25");
        Assert.Equal(("inactive", "active"), (s.Do("show jsonReadWrite.AddItemViews"), s.Do("show jsonReadWrite.ShowItemViews")));
        // Items are listed in save order, with child 0 holding the name and child 1 the price.
        Assert.Equal(new[] { "0 active 0=Coffee 1=40", "1 active 0=Tea 1=25" }, s.Rows("jsonReadWrite.listitemsContent"));
        // The second saved item, Tea, is read back from 2.json in the session's data folder.
        Assert.Equal("Tea", JsonUtility.FromJson<ShopData>(File.ReadAllText(Path.Combine(s.Data, "2.json"))).ItemName);

        // Pressing child 2 of row 1 opens the edit view filled with Tea's name and price.
        s.Do("press jsonReadWrite.listitemsContent/1/2");
        Assert.Equal(("active", "Tea", "25"), (s.Do("show jsonReadWrite.EdititemView"), s.Do("show jsonReadWrite.editItemName"), s.Do("show jsonReadWrite.editprice")));
        s.Do("set jsonReadWrite.editprice 30");
        s.Do("click jsonReadWrite.saveButton");
        // Saving the edit closes both the edit view and the list view, so the list is reopened to
        // check that only Tea changed, from 25 to 30.
        Assert.Equal(("inactive", "inactive"), (s.Do("show jsonReadWrite.EdititemView"), s.Do("show jsonReadWrite.ShowItemViews")));
        s.Do("click jsonReadWrite.showItemView");
        Assert.Equal(new[] { "0 active 0=Coffee 1=40", "1 active 0=Tea 1=30" }, s.Rows("jsonReadWrite.listitemsContent"));

        // Going back from the list shows the view with the version text, which reads Trial.
        s.Do("click jsonReadWrite.showItemViewback");
        Assert.Equal("Version: Trial", s.Do("show AppController.versionText"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TheReceiptAddsTheChosenItemsAndPrints()
    {
        using Session s = AtShop();
        SaveItem(s, "Coffee", "40");
        SaveItem(s, "Tea", "25");
        // Loading the scene again makes the receipt screen count the two items just saved.
        s.Do("scene 2");
        Assert.Equal("No of items : 2", s.Do("show Example.noofitems"));
        // Dropdown index 1 is Tea, the second saved item, giving 2 × 25 = 50 INR; index 0 is
        // Coffee, giving 3 × 40 = 120 INR, for a total of 170.
        s.Do("set Example.AgedropDown 1");
        s.Do("set Example.iteminput 2");
        s.Do("click Example.Addbutton");
        s.Do("set Example.AgedropDown 0");
        s.Do("set Example.iteminput 3");
        s.Do("click Example.Addbutton");
        string receipt = s.Do("show Example.text1");
        Assert.EndsWith("\nTea   x 2               50 INR\nCoffee   x 3           120 INR\n--------------------------------\n                Total : 170 INR", receipt);

        // Printing copies the receipt into textInput, writes PrintDocument.pdf in the data folder,
        // adds 170 to total sales and counts one customer.
        s.Do("click Example.PrintDocument");
        Assert.Equal(receipt, s.Do("show Example.textInput"));
        string printed = Pdf.Read(Path.Combine(s.Data, "PrintDocument.pdf")).text;
        Assert.Contains("Tea   x 2               50 INR\nCoffee   x 3           120 INR", printed);
        Assert.Contains("Total : 170 INR", printed);
        Assert.Equal(("170 INR", "1"), (s.Do("show Example.totalsalestext"), s.Do("show Example.todayscustomercount")));

        // A new bill clears the receipt; printing it writes an empty PDF yet still counts a second
        // customer, while sales stay at 170.
        s.Do("click Example.NewBill");
        Assert.Equal("", s.Do("show Example.text1"));
        s.Do("click Example.PrintDocument");
        Assert.Equal("", Pdf.Read(Path.Combine(s.Data, "PrintDocument.pdf")).text);
        Assert.Equal(("170 INR", "2"), (s.Do("show Example.totalsalestext"), s.Do("show Example.todayscustomercount")));
        // The dropdown and quantity still hold Coffee and 3 after the new bill, so adding again
        // gives 3 × 40 = 120.
        s.Do("click Example.Addbutton");
        Assert.EndsWith("Total : 120 INR", s.Do("show Example.text1"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ResetClearsTheSettingsOnlyWithItsPassword()
    {
        using Session s = AtShop();
        SaveItem(s, "Coffee", "40");
        // Cancel closes the reset view. OK with a wrong password also closes it and leaves the Id
        // preference at 1, its value after one saved item.
        s.Do("click Example.Reset1");
        Assert.Equal("active", s.Do("show Example.resetView"));
        s.Do("click Example.ResetCancel");
        Assert.Equal("inactive", s.Do("show Example.resetView"));
        s.Do("set Example.passwordtex guess");
        s.Do("click Example.ResetOK");
        Assert.Equal((1, "inactive"), (PlayerPrefs.GetInt("Id"), s.Do("show Example.resetView")));
        // Only the reset password makes OK clear the Id preference to 0.
        s.Do("set Example.passwordtex <RESET_PASSWORD>");
        s.Do("click Example.ResetOK");
        Assert.Equal(0, PlayerPrefs.GetInt("Id"));
    }

    [Fact]
    public void TheThirdStartWithoutTheLicenceServerQuits()
    {
        using Session s = AtShop();
        // AtShop's load is the first start; this second start leaves Quit unset and the third one
        // sets it.
        s.Do("scene 2");
        s.Do("wait");
        Assert.False(s.Player.Quit);
        s.Do("scene 2");
        s.Do("wait");
        Assert.True(s.Player.Quit);
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAskForAChoice()
    {
        using Session s = AtShop();
        // The two values are joined as "2 - 3"; setting the placeholder dropdown to -1, meaning no
        // choice, shows the error text instead.
        s.Do("set DropdownSample.dropdownWithoutPlaceholder 2");
        s.Do("set DropdownSample.dropdownWithPlaceholder 3");
        s.Do("click DropdownSample.OnButtonClick");
        Assert.Equal("Selected values:\n2 - 3", s.Do("show DropdownSample.text"));
        s.Do("set DropdownSample.dropdownWithPlaceholder -1");
        s.Do("click DropdownSample.OnButtonClick");
        Assert.Equal("Error: Please make a selection", s.Do("show DropdownSample.text"));
    }

    [Fact]
    public void AGeneratedFileNameIsLoggedAtStart()
    {
        using Session s = AtShop();
        // Multiline lets ^ and $ match at each line of the whole log, so one log line must be
        // exactly MyFile, twelve lowercase letters or digits, and .png.
        Assert.Matches(new Regex(@"^MyFile[a-z0-9]{12}\.png$", RegexOptions.Multiline), s.Log);
    }

    [Fact]
    public void TheEmptySpriteIsThePlaceholderFromResources()
    {
        // No scene is loaded here; a newly made Sprite is told apart from the named resource
        // sprite.
        using var s = new Session();
        Sprite sprite = EmptySprite.Get();
        Assert.Equal("procedural_ui_image_default_sprite", sprite.name);
        Assert.True(EmptySprite.IsEmptySprite(sprite));
        Assert.False(EmptySprite.IsEmptySprite(new Sprite()));
    }
}
