/// <summary>
/// The three characters; the host casts a kart's playerId to this type to print its name.
/// </summary>
public enum eCharacters {
	Monk,
	Tig,
	Shark
}
