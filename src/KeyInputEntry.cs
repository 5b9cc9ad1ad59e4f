/// <summary>
/// Serializable pairing of a KeyCodeAction with the KeyInputEvent it fires when read.
/// </summary>
[System.Serializable]
public class KeyInputEntry : InputEntry<KeyCodeAction, KeyInputEvent> { }
