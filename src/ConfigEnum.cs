namespace ConfigEnum {
	/// <summary>
	/// Music under Resources/Sounds/, played by GameMng.setBgm.
	/// </summary>
	public enum EnumBGMName { BGM4, BGM7, BGM8, BGM10 }

	/// <summary>
	/// Sound effects under Resources/Sounds/, played by GameMng.setOneShot.
	/// </summary>
	public enum EnumSEName { button }
}
