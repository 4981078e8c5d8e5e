// Marker interface of the regular enemies (CBaseEmemy); nothing calls through it.
public interface IBaseEnemy
{
}
