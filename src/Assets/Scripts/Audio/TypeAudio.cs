/// <summary>
/// Enumerates two kinds of audio, sound and music, as plain enum values.
/// </summary>
public enum TypeAudio
{
    sound,
    music
}
