// The start: builds the game's scene in code, as the Unity scene would hold it, and does the engine's part:
// it wakes the objects, delivers the player's clicks, keys and drags, runs the frames and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Owns the scene built in code and turns each text command into the handler call the engine would
/// make. Every field except draggedCell is filled once in the constructor.
/// </summary>
public class Player
{
    /// <summary>
    /// The three top-level objects, in the order Screen prints them: controllers, canvas, then
    /// world.
    /// </summary>
    public readonly GameObject[] Roots;
    private readonly Dictionary<string, Character> characters = new Dictionary<string, Character>();
    private readonly Dictionary<string, Item> items = new Dictionary<string, Item>();
    /// <summary>
    /// One TextButton per dossier field except Testimony, keyed by field so that the right command
    /// can find it by enum name.
    /// </summary>
    private readonly Dictionary<DossierFieldType, TextButton> textButtons = new Dictionary<DossierFieldType, TextButton>();
    private readonly List<GameObject> answerButtons = new List<GameObject>();
    /// <summary>
    /// Objects whose world position Screen appends: the two popup containers and the mouse
    /// follower.
    /// </summary>
    private readonly HashSet<GameObject> positioned = new HashSet<GameObject>();
    private readonly InputManager inputManager;
    private readonly InventoryUI inventoryUI;
    private readonly CluesUI cluesUI;
    private readonly DossierUI dossierUI;
    private readonly DialogueUI dialogueUI;
    private readonly PopupFindVarianceUI popupFindVariance;
    private readonly PopupSelectClueUI popupSelectClue;
    private readonly BookmarkUI cluesBookmark, dossierBookmark;
    private readonly GameObject dialoguePanel, closeDialogue, closeInventory, findButton, selectButton;
    /// <summary>
    /// Cell on which the last drag began. Drag sets it and Drop needs it and then clears it, so a
    /// drag stays open across commands.
    /// </summary>
    private ClueCellUI draggedCell;

    public Player()
    {
        // Keys are the trimmed first semicolon column of every data line, so "k_title_rus;..."
        // yields "k_title_rus". They decide below how many answer buttons, characters and items
        // exist.
        string[] keys = Game.Instance.DataFileCSV.Select(line => line.Split(';')[0].Trim()).ToArray();
        // Never activated and not in Roots, so the prefabs under it stay inactive and are never
        // printed.
        GameObject prefabs = Root("Prefabs");

        GameObject sceneRoot = Root("GameScene");
        var scene = sceneRoot.AddComponent<GameScene>();
        var inventoryController = sceneRoot.AddComponent<InventoryController>();
        var cluesController = sceneRoot.AddComponent<CluesController>();
        var dossierController = sceneRoot.AddComponent<DossierController>();
        var dialogueController = sceneRoot.AddComponent<DialogueController>();
        inputManager = sceneRoot.AddComponent<InputManager>();
        var varianceController = sceneRoot.AddComponent<VarianceController>();
        // GameScene's controller references are filled by name, reaching auto-property backing
        // fields too; a wrong name throws at startup.
        Set(scene, "InventoryController", inventoryController);
        Set(scene, "CluesController", cluesController);
        Set(scene, "DossierController", dossierController);
        Set(scene, "DialogueController", dialogueController);
        Set(scene, "InputManager", inputManager);
        Set(scene, "VarianceController", varianceController);

        GameObject canvas = Root("Canvas");
        canvas.AddComponent<Canvas>();
        inventoryUI = Add<InventoryUI>("Inventory", canvas);
        cluesBookmark = Add<BookmarkUI>("CluesBookmark", inventoryUI, "Улики");
        dossierBookmark = Add<BookmarkUI>("DossierBookmark", inventoryUI, "Досье");
        closeInventory = Add<Button>("CloseInventory", inventoryUI, "Закрыть").gameObject;
        Set(inventoryController, "uiInventory", inventoryUI);
        Set(inventoryController, "cluesController", cluesController);
        Set(inventoryController, "dossierController", dossierController);
        Set(inventoryUI, "uiCluesBookmark", cluesBookmark);
        Set(inventoryUI, "uiDossierBookmark", dossierBookmark);

        cluesUI = Add<CluesUI>("Clues", inventoryUI);
        Set(cluesController, "uiPage", cluesUI);
        Set(inventoryUI, "uiEvidence", cluesUI);
        Set(cluesUI, "contentPanel", Obj("Content", cluesUI).transform);
        Set(cluesUI, "cellPrefab", Cell<ClueCellUI>("ClueCell", prefabs));
        Set(cluesUI, "selectedClueImage", Add<Image>("ClueImage", cluesUI));
        Set(cluesUI, "selectedClueTitle", Add<TextMeshProUGUI>("ClueTitle", cluesUI));
        Set(cluesUI, "selectedClueDesription", Add<TextMeshProUGUI>("ClueDescription", cluesUI));

        dossierUI = Add<DossierUI>("Dossier", inventoryUI);
        Set(dossierController, "uiPage", dossierUI);
        Set(inventoryUI, "uiDossier", dossierUI);
        Set(dossierUI, "contentPanel", Obj("Content", dossierUI).transform);
        Set(dossierUI, "cellPrefab", Cell<DossierCellUI>("DossierCell", prefabs));
        Set(dossierUI, "selectedSuspectImage", Add<Image>("SuspectImage", dossierUI));
        // One label per dossier field, placed 40 units lower per enum value (value 2 sits at y =
        // -80) and wired to selectedSuspect plus the field name. Every enum member therefore needs
        // such a DossierUI field, or Set throws.
        foreach (DossierFieldType field in Enum.GetValues<DossierFieldType>())
        {
            var text = Add<TextMeshProUGUI>(field.ToString(), dossierUI);
            text.transform.localPosition = new Vector3(300, -40 * (int)field);
            Set(dossierUI, $"selectedSuspect{field}", text);
            // Testimony gets a label but no TextButton, so "right Testimony" finds no target and
            // reports that nothing is there.
            if (field == DossierFieldType.Testimony) { continue; }
            textButtons[field] = text.gameObject.AddComponent<TextButton>();
            Set(textButtons[field], "fieldType", field);
        }
        Set(dossierUI, "textButtons", textButtons.Values.ToList());
        Set(dossierUI, "selectedSuspectInterrogationImage", Obj("InterrogationMark", dossierUI));

        dialogueUI = Add<DialogueUI>("Dialogue", canvas);
        Set(dialogueController, "dialogueUI", dialogueUI);
        Set(dialogueUI, "characterImage", Add<Image>("CharacterImage", dialogueUI));
        dialoguePanel = Obj("DialoguePanel", dialogueUI);
        Set(dialogueUI, "dialoguePanel", dialoguePanel);
        Set(dialogueUI, "characterNameTextArea", Add<TextMeshProUGUI>("CharacterName", dialoguePanel));
        Set(dialogueUI, "dialogueLineTextArea", Add<TextMeshProUGUI>("Line", dialoguePanel));
        GameObject buttonsParent = Obj("Answers", dialogueUI);
        Set(dialogueUI, "buttonsParent", buttonsParent);
        // The largest group of answer keys that share everything before the last underscore sets
        // the button count: answer_3_0, answer_3_1, answer_3_2 and answer_4_0 make groups of 3 and
        // 1, so there are three buttons. With no answer_ key at all, Max throws on the empty
        // sequence.
        int answerCount = keys.Where(key => key.StartsWith("answer_")).GroupBy(key => key.Remove(key.LastIndexOf('_'))).Max(group => group.Count());
        // The empty label still adds a TextMeshProUGUI, which buttonsTMP reads back from each
        // button.
        answerButtons.AddRange(Enumerable.Range(0, answerCount).Select(i => Add<Button>($"Answer {i}", buttonsParent, "").gameObject));
        Set(dialogueUI, "buttons", answerButtons.Select(button => button.GetComponent<Button>()).ToList());
        Set(dialogueUI, "buttonsTMP", answerButtons.Select(button => button.GetComponent<TextMeshProUGUI>()).ToList());
        closeDialogue = Add<Button>("CloseDialogue", dialogueUI, "Закрыть").gameObject;

        popupFindVariance = Add<PopupFindVarianceUI>("PopupFindVariance", canvas);
        GameObject findContainer = Obj("MainContainer", popupFindVariance);
        findButton = Add<Button>("FindVariance", findContainer, "Найти противоречие").gameObject;
        Set(popupFindVariance, "maincontainer", findContainer);
        Set(popupFindVariance, "findVarianceButton", findButton.GetComponent<Button>());
        popupSelectClue = Add<PopupSelectClueUI>("PopupSelectClue", canvas);
        GameObject selectContainer = Obj("MainContainer", popupSelectClue);
        selectButton = Add<Button>("SelectClue", selectContainer, "Выбрать").gameObject;
        Set(popupSelectClue, "mainContainer", selectContainer.transform);
        Set(popupSelectClue, "selectButton", selectButton.GetComponent<Button>());
        // Both popups start hidden; Click refuses find and select until VarianceController toggles
        // them on.
        popupFindVariance.gameObject.SetActive(false);
        popupSelectClue.gameObject.SetActive(false);
        Set(varianceController, "popupFindVariance", popupFindVariance);
        Set(varianceController, "popupSelectClue", popupSelectClue);

        var mouseFollower = Add<UIMouseFollower>("MouseFollower", canvas);
        Cell<ClueCellUI>("DraggedClue", mouseFollower);
        Set(cluesUI, "mouseFollower", mouseFollower);
        positioned.UnionWith(new[] { findContainer, selectContainer, mouseFollower.gameObject });

        GameObject world = Root("World");
        // A key ending in _Name_rus names a character by its text before the first underscore:
        // "c1_Name_rus" gives "c1".
        foreach (string key in keys.Where(key => key.EndsWith("_Name_rus")).Select(key => key.Split('_')[0]))
        {
            characters[key] = Add<Character>($"Character {key}", world);
            Set(characters[key], "key", key);
        }
        // Second columns of the lines containing "_newClue;". The clues named there get no Item in
        // the world; every other key ending in _title_rus does, keyed the same way as characters.
        string[] givenClues = Game.Instance.DataFileCSV.Where(line => line.Contains("_newClue;")).Select(line => line.Split(';')[1].Trim()).ToArray();
        foreach (string key in keys.Where(key => key.EndsWith("_title_rus")).Select(key => key.Split('_')[0]).Except(givenClues))
        {
            items[key] = Add<Item>($"Item {key}", world);
            items[key].gameObject.AddComponent<Collider2D>();
            Set(items[key], "Key", key);
        }

        Roots = new[] { sceneRoot, canvas, world };
        // The roots are activated only after all wiring, so every Awake under them finds its
        // serialized fields set; VarianceController's Awake, for one, subscribes to both popups.
        foreach (GameObject root in Roots) { root.SetActive(true); }
        // Renames and lays out the cells each page's content holds at this point, five to a row in
        // 100-unit squares. Cell 7 lands in column 2, row 1, at (200, -100), inside content placed
        // at y = -100.
        foreach (Component page in new Component[] { cluesUI, dossierUI })
        {
            Transform content = Content(page);
            content.localPosition = new Vector3(0, -100);
            for (int i = 0; i < content.childCount; i++)
            {
                var cell = (RectTransform)content.GetChild(i);
                cell.gameObject.name = $"Cell {i}";
                cell.localPosition = new Vector3(i % 5 * 100, -(i / 5) * 100);
                cell.rect = new Rect { width = 100, height = 100 };
            }
        }
        // One frame runs before the first screen, so per-frame work has already happened when the
        // player first sees it.
        EngineLoop.RunFrame();
    }

    // Delivers one action the way the engine delivers it, then runs a frame.
    public void Do(string line)
    {
        // Splits at the first space only, so an argument may contain spaces. number stays 0 when
        // the argument is not an integer, so "answer" alone picks answer 0.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        int.TryParse(argument, out int number);
        // This left-button event is reused for every click, drag and drop below; only right sends
        // a right-button event.
        var left = new PointerEventData { button = PointerEventData.InputButton.Left };
        try
        {
            // Each case names the object that would receive the input and wraps the handler in a
            // lambda. A missing key or hidden target therefore returns false before any indexer or
            // handler runs. A close with any other argument, or an unknown verb, throws
            // ArgumentException, which the catch prints.
            bool delivered = words[0] switch
            {
                "talk" => Click(characters.GetValueOrDefault(argument), () => characters[argument].SpeakTo()),
                "pick" => Click(items.GetValueOrDefault(argument), () => items[argument].TryAddToInventory()),
                "next" => Click(dialoguePanel, dialogueUI.OnDialogueAreaClicked),
                "answer" => Click(answerButtons.ElementAtOrDefault(number), () => dialogueUI.OnAnswerButtonClick(number)),
                "close" when argument == "dialogue" => Click(closeDialogue, dialogueUI.OnClosingButtonClick),
                "close" when argument == "inventory" => Click(closeInventory, inventoryUI.OnClosingButtonClick),
                "tab" => Press(() => inputManager.gameObject.SendMessage("OnInventoryToggle", new InputValue(true))),
                "clues" => Click(cluesBookmark, () => cluesBookmark.OnPointerClick(left)),
                "dossier" => Click(dossierBookmark, () => dossierBookmark.OnPointerClick(left)),
                "click" => Click(OpenCell(number), () => OpenCell(number).OnPointerClick(left)),
                "drag" => Drag(OpenCell(number) as ClueCellUI, left),
                "drop" => Drop(OpenCell(number) as ClueCellUI, left),
                "right" => Click(Enum.TryParse(argument, out DossierFieldType field) ? textButtons.GetValueOrDefault(field) : null,
                    () => textButtons[field].OnPointerClick(new PointerEventData { button = PointerEventData.InputButton.Right })),
                "find" => Click(findButton, popupFindVariance.OnClick),
                "select" => Click(selectButton, popupSelectClue.OnClick),
                "save" => Press(Game.Instance.SaveGame),
                "reset" => Press(Game.Instance.ResetSaves),
                _ => throw new ArgumentException($"Unknown action: {line}")
            };
            if (!delivered) { Console.WriteLine($"Nothing there to take \"{line}\"."); }
        }
        catch (Exception exception)
        {
            // Failures inside handlers land here too; either way the frame below still runs.
            Debug.LogError(exception.Message);
        }
        EngineLoop.RunFrame();
    }

    /// <summary>
    /// Only clue cells drag: a dossier cell casts to null and reports that nothing is there. The
    /// pointer is moved onto the cell before OnBeginDrag, as a real drag starts from it.
    /// </summary>
    private bool Drag(ClueCellUI cell, PointerEventData eventData)
    {
        if (cell == null) { return false; }
        Input.mousePosition = cell.transform.position;
        draggedCell = cell;
        return Click(cell, () => cell.OnBeginDrag(eventData));
    }

    /// <summary>
    /// Needs an earlier drag. The frame after moving the pointer lets per-frame code see the new
    /// position before the drop. OnDrop reaches the target before OnEndDrag reaches the source, the
    /// order Unity's event system uses. The result is true once both cells exist, whether or not
    /// each Click reached its object.
    /// </summary>
    private bool Drop(ClueCellUI cell, PointerEventData eventData)
    {
        if (draggedCell == null || cell == null) { return false; }
        Input.mousePosition = cell.transform.position;
        EngineLoop.RunFrame();
        Click(cell, () => cell.OnDrop(eventData));
        Click(draggedCell, () => draggedCell.OnEndDrag(eventData));
        draggedCell = null;
        return true;
    }

    // A click on something hidden or gone reaches nothing.
    private static bool Click(UnityEngine.Object target, Action action)
    {
        if (target == null) { return false; }
        GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
        if (!gameObject.activeInHierarchy) { return false; }
        action();
        return true;
    }

    /// <summary>
    /// For input with no on-screen target, such as keys and menu actions; it always counts as
    /// delivered.
    /// </summary>
    private static bool Press(Action action)
    {
        action();
        return true;
    }

    /// <summary>
    /// Uses the clues page if it is showing, otherwise the dossier. Gives null when neither page is
    /// active or the index falls outside 0 to childCount - 1; with 5 cells, index 5 gives null.
    /// </summary>
    private CellUI OpenCell(int index)
    {
        Component page = cluesUI.gameObject.activeInHierarchy ? cluesUI : dossierUI;
        Transform content = Content(page);
        return page.gameObject.activeInHierarchy && index >= 0 && index < content.childCount ? content.GetChild(index).GetComponent<CellUI>() : null;
    }

    /// <summary>
    /// Assumes Content is the first child each page receives in the constructor; a child added to a
    /// page before it would be taken instead.
    /// </summary>
    private static Transform Content(Component page) => page.transform.GetChild(0);

    // The screen: each object active in the hierarchy with its text, its image's sprite and, for popups and the dragged clue, its position;
    // a cell shows only when it holds a clue or a suspect.
    public string Screen()
    {
        var screen = new StringBuilder();
        foreach (GameObject root in Roots) { Print(root.transform, 0, screen); }
        return screen.ToString();
    }

    /// <summary>
    /// Walks depth-first with two spaces of indent per level. An inactive object is skipped with
    /// its whole subtree, and so is an empty cell. A cell prints its icon's sprite name and
    /// selection mark on one line, and its children are not printed.
    /// </summary>
    private void Print(Transform transform, int depth, StringBuilder screen)
    {
        GameObject gameObject = transform.gameObject;
        var cell = gameObject.GetComponent<CellUI>();
        if (!gameObject.activeInHierarchy || cell != null && cell.IsEmpty) { return; }
        screen.Append(' ', depth * 2).Append(gameObject.name);
        if (cell != null)
        {
            screen.AppendLine($": [{gameObject.GetComponentInChildren<Image>().sprite?.name}]{(cell.IsSelected ? " (selected)" : "")}");
            return;
        }
        // Empty or missing text adds nothing, while an Image without a sprite still prints as "
        // []".
        string text = gameObject.GetComponent<TextMeshProUGUI>()?.text;
        if (!string.IsNullOrEmpty(text)) { screen.Append($": {text}"); }
        Image image = gameObject.GetComponent<Image>();
        if (image != null) { screen.Append($" [{image.sprite?.name}]"); }
        if (positioned.Contains(gameObject)) { screen.Append($" at ({transform.position.x}, {transform.position.y})"); }
        screen.AppendLine();
        for (int i = 0; i < transform.childCount; i++) { Print(transform.GetChild(i), depth + 1, screen); }
    }

    private static GameObject Root(string name)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        return root;
    }

    private static GameObject Obj(string name, UnityEngine.Object parent)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent((parent as GameObject ?? ((Component)parent).gameObject).transform);
        return gameObject;
    }

    /// <summary>
    /// A non-null text adds a TextMeshProUGUI label on the same object: "" adds an empty one and
    /// null adds none.
    /// </summary>
    private static T Add<T>(string name, UnityEngine.Object parent, string text = null) where T : Component, new()
    {
        T component = Obj(name, parent).AddComponent<T>();
        if (text != null) { component.gameObject.AddComponent<TextMeshProUGUI>().text = text; }
        return component;
    }

    /// <summary>
    /// Builds a cell as the prefab would hold it: a Button on the cell, an Icon image and Borders,
    /// plus a quantity background and text for clue cells only, each wired by field name.
    /// </summary>
    private static T Cell<T>(string name, UnityEngine.Object parent) where T : CellUI, new()
    {
        T cell = Add<T>(name, parent);
        Set(cell, "buttonComp", cell.gameObject.AddComponent<Button>());
        Set(cell, "image", Add<Image>("Icon", cell));
        Set(cell, "borders", Obj("Borders", cell));
        if (cell is ClueCellUI)
        {
            Set(cell, "quantityBackground", Add<Image>("Quantity", cell));
            Set(cell, "quantityText", Add<TextMeshProUGUI>("QuantityText", cell));
        }
        return cell;
    }

    // Sets a serialized field, as the engine's loader does.
    private static void Set(object target, string name, object value)
    {
        // Walks from the runtime type up the base types with DeclaredOnly, because a private field
        // declared in a base class is not found by looking it up on a derived type. Each type is
        // tried for the plain name, then for the backing field of an auto-property with that name,
        // and the first hit is set.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, flags) ?? type.GetField($"<{name}>k__BackingField", flags);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
        }
        // When no type in the chain has the name, construction fails at once instead of leaving a
        // null reference for Awake.
        throw new MissingFieldException(target.GetType().Name, name);
    }
}
