/// <summary>
/// A network snapshot: angles and terrain-relative position in tenths, and its time. Two ticks are
/// equal when they hold the same angles and position, whatever their time.
/// </summary>
public class Tick
{
	public short aX, aY, posX, posY, posZ;
	public double t;

	public Tick(short aX, short aY, short posX, short posY, short posZ, double t)
	{
		this.aX = aX;
		this.aY = aY;
		this.posX = posX;
		this.posY = posY;
		this.posZ = posZ;
		this.t = t;
	}

	public override bool Equals(object o)
	{
		Tick b = o as Tick;
		return b != null && aX == b.aX && aY == b.aY && posX == b.posX && posY == b.posY && posZ == b.posZ;
	}

	public override int GetHashCode()
	{
		return System.HashCode.Combine(aX, aY, posX, posY, posZ);
	}
}
