using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the player's own scene and actions, from a fresh scene and a fresh Game with the saves reset.
public class GameTests : IDisposable
{
    private readonly StringWriter log = new StringWriter();
    private Player player;

    public GameTests()
    {
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        player = new Player();
    }

    public void Dispose() => Unload();

    private static GameState State => Game.Instance.GameState;

    private void Unload()
    {
        foreach (GameObject root in player.Roots.Reverse()) { UnityEngine.Object.Destroy(root); }
        UnityEngine.Object.Destroy(Game.Instance.gameObject);
    }

    private void Restart()
    {
        Unload();
        log.GetStringBuilder().Clear();
        player = new Player();
    }

    private string Run(params string[] actions)
    {
        foreach (string action in actions) { player.Do(action); }
        return player.Screen();
    }

    // Луиджи speaks of pizzas (filling both pizza fields), two clues are picked up, and the dossier opens on him.
    private string OpenLuigisDossier() =>
        Run("talk luigi", "next", "next", "answer 0", "next", "next", "pick box", "pick receipt", "dossier");

    [Fact]
    public void StartIsANewGameWithHiddenWindowsAndTheWorldInPlace()
    {
        string screen = player.Screen();

        Assert.Contains("Сохранение не найдено", log.ToString());
        Assert.DoesNotContain("Inventory", screen);
        Assert.DoesNotContain("CharacterImage", screen);
        foreach (string thing in new[] { "Character luigi", "Character marco", "Item receipt", "Item box" }) { Assert.Contains(thing, screen); }
        Assert.DoesNotContain("Item recipe", screen);
    }

    [Fact]
    public void TalkShowsLinesAnswersAndEndsWithTheDialoguesClue()
    {
        // Dialogue 20's lines and answers are not dialogue 2's.
        typeof(Game).GetProperty(nameof(Game.DataFileCSV)).SetValue(Game.Instance, Game.Instance.DataFileCSV
            .Append("dialogue_luigi_20_0_luigi;Двадцатый разговор").Append("answer_luigi_20_0;Чужой ответ;0").ToArray());
        string screen = Run("talk luigi");
        Assert.Contains("CharacterName: Дэн", screen);
        Assert.DoesNotContain("Character luigi", screen);
        Assert.Equal("Луиджи", State.DossierData.Single().Name.Text);
        Assert.Contains("CharacterName: Луиджи", Run("next"));
        Assert.Contains("Answer 1: Где вы были вчера вечером?", Run("next"));
        Assert.Contains("Line: Здесь, в пиццерии", Run("answer 1"));

        screen = Run("next");

        Assert.Contains("Cell 0: [recipe] (selected)", screen);
        Assert.Contains("ClueTitle: Копия рецепта", screen);
        Assert.Contains("Character luigi", screen);
        Assert.DoesNotContain("CharacterImage", screen);
        Assert.Equal(3, State.CharacterDialogueNumber["luigi"]);
        SuspectEntry luigi = State.DossierData.Single();
        Assert.Equal("52 года", luigi.Age.Text);
        Assert.Equal("Хозяин пиццерии «Мамма миа»", luigi.Occupation.Text);
        Assert.Null(luigi.LikePizza.Text);
    }

    [Fact]
    public void TalkIsRefusedWhileADialogueIsOpenAndAnswersPastTheLastAreRefused()
    {
        Run("talk marco", "talk luigi");
        Assert.DoesNotContain(State.DossierData, entry => entry.Key == "luigi");
        Assert.Contains("CharacterName: Марко", player.Screen());

        string screen = Run("next", "next", "answer 1");
        Assert.Contains("Invalid answer button index: 1", log.ToString());
        Assert.Contains("Answer 0: Вы вчера возили заказы Луиджи?", screen);

        screen = Run("close dialogue");
        Assert.DoesNotContain("CharacterImage", screen);
        Assert.Contains("Character marco", screen);
        Assert.Equal("Сыр", State.DossierData.Single().Allergy.Text);
    }

    [Fact]
    public void PickingUpAnItemPutsItsClueInTheFirstFreeCell()
    {
        string screen = Run("pick receipt");

        Assert.Contains("Cell 0: [receipt] (selected)", screen);
        Assert.Contains("ClueTitle: Чек", screen);
        Assert.DoesNotContain("Item receipt", screen);
        Assert.Contains("receipt", State.FoundClues);
    }

    [Fact]
    public void PickingUpAClueAlreadyHeldLeavesTheItem()
    {
        GameScene.Instance.CluesController.AddClue("box", 1);

        string screen = Run("close inventory", "pick box");

        Assert.Contains("Item box", screen);
        Assert.Empty(State.FoundClues);
        Assert.Single(State.CluesData);
    }

    [Fact]
    public void TabBookmarksAndCloseTurnTheInventory()
    {
        Assert.Contains("ClueTitle", Run("tab"));
        string screen = Run("dossier");
        Assert.Contains("SuspectImage", screen);
        Assert.DoesNotContain("ClueTitle", screen);
        screen = Run("clues");
        Assert.Contains("ClueTitle", screen);
        Assert.DoesNotContain("SuspectImage", screen);
        Assert.DoesNotContain("Inventory", Run("tab"));
        Assert.DoesNotContain("Inventory", Run("tab", "close inventory"));
    }

    [Fact]
    public void ClickingAClueShowsItAndAnEmptyCellDoesNotReact()
    {
        Run("pick receipt", "pick box");

        string screen = Run("click 0");

        Assert.Contains("Cell 0: [receipt] (selected)", screen);
        Assert.Contains("ClueImage [receipt]", screen);
        Assert.Contains("ClueDescription: Чек за гавайскую пиццу, оплачен картой Луиджи.", screen);
        Assert.Equal(screen, Run("click 3"));
    }

    [Fact]
    public void DraggingAClueOntoAnotherSwapsThem()
    {
        Run("pick receipt", "pick box");

        Assert.Contains("DraggedClue: [receipt]", Run("drag 0"));
        string screen = Run("drop 1");

        Assert.Contains("Cell 0: [box]", screen);
        Assert.Contains("Cell 1: [receipt] (selected)", screen);
        Assert.DoesNotContain("MouseFollower", screen);
    }

    [Fact]
    public void ClickingASuspectShowsHisDossier()
    {
        Run("talk marco", "close dialogue", "talk luigi", "next", "next", "answer 0", "next", "next");
        Run("talk luigi", "next", "next", "answer 1", "next", "dossier");

        Assert.Contains("Name: Марко", Run("click 0"));
        string screen = Run("click 1");
        Assert.Contains("Testimony: Весь вечер был в пиццерии", screen);
        Assert.Contains("SuspectImage [luigi]", screen);
        Assert.Contains("Name: Луиджи", screen);
        Assert.Contains("Occupation: Хозяин пиццерии «Мамма миа»", screen);
        Assert.Contains("LikePizza: Любимая пицца: Маргарита", screen);
        Assert.Contains("DislikePizza: Нелюбимая пицца: Гавайская, ананасы терпеть не может", screen);
        Assert.DoesNotContain("InterrogationMark", screen);
        Assert.DoesNotContain("Весь вечер", Run("click 0"));
    }

    [Fact]
    public void AContradictingClueMarksTheFieldAndOpensInterrogation()
    {
        OpenLuigisDossier();
        Assert.Contains("MainContainer at (300, -160)", Run("right DislikePizza"));
        Assert.Contains("ClueTitle: Чек", Run("find"));
        Assert.Contains("MainContainer at (0, -150)", Run("click 0"));
        Assert.Contains("MainContainer at (100, -150)", Run("click 1"));

        string screen = Run("select", "dossier");

        Assert.Contains("DislikePizza: Нелюбимая пицца: Чек противоречит этому пункту", screen);
        Assert.Contains("InterrogationMark", screen);
        Assert.Equal(new[] { "luigi_DislikePizza_variance" }, State.DossierData.Single().FoundVariancesKeys);
    }

    [Fact]
    public void AnEmptyFieldOrAClueThatContradictsNothingChangesNothing()
    {
        OpenLuigisDossier();
        Assert.DoesNotContain("PopupFindVariance", Run("right Allergy"));

        string screen = Run("right DislikePizza", "find", "click 0", "select");
        Assert.DoesNotContain("PopupSelectClue", screen);
        Assert.Contains("Улика box ничему не противоречит", log.ToString());

        screen = Run("dossier");
        Assert.Contains("DislikePizza: Нелюбимая пицца: Гавайская", screen);
        Assert.DoesNotContain("InterrogationMark", screen);
    }

    [Fact]
    public void ASavedGameComesBackOnTheNextStart()
    {
        Run("talk luigi", "next", "next", "answer 1", "next", "pick receipt", "drag 1", "drop 4", "save");

        Restart();

        Assert.Contains("Игра загружена", log.ToString());
        string screen = player.Screen();
        Assert.DoesNotContain("Item receipt", screen);
        Assert.Contains("Item box", screen);
        screen = Run("tab");
        Assert.Contains("Cell 0: [recipe]", screen);
        Assert.Contains("Cell 4: [receipt]", screen);
        Assert.Contains("Age: 52 года", Run("dossier"));
        Assert.Contains("Line: Я всё рассказал, детектив.", Run("close inventory", "talk luigi"));
    }

    [Fact]
    public void ResetSavesStartsANewGameNextTime()
    {
        Run("pick receipt", "save", "reset");

        Restart();

        Assert.Contains("Сохранение не найдено", log.ToString());
        Assert.Contains("Item receipt", player.Screen());
    }
}
