/// <summary>
/// Two enums with explicit consecutive integer values: Enemy runs 0 through 14, Kopeka 0 through 5.
/// </summary>
public enum Enemy  {Enemy1 = 0,Enemy2 = 1,Enemy3 = 2,Enemy4 = 3,Dragon1 = 4,Dragon2 = 5,Dragon3 = 6,Dragon4 = 7,Boss2 = 8,DragonBoss = 9,DragonBoss2 = 10,HugeDragonBoss = 11,Boss3 = 12,BossNormal=13,DragonBoss3=14}

public enum Kopeka{Kopek1 = 0,Kopek2 = 1,Kopek3 = 2,Kopek4 = 3,Kopek5 = 4,KopekBig = 5}
