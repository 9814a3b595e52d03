/// <summary>The ships by number (1-10); NoThing stands for no ship.</summary>
public enum ShipType
{
    NoThing = 0,
    Ship1 = 1,
    Ship2 = 2,
    Ship3 = 3,
    Ship4 = 4,
    Ship5 = 5,
    Ship6 = 6,
    Ship7 = 7,
    Ship8 = 8,
    Ship9 = 9,
    Ship10 = 10
}
