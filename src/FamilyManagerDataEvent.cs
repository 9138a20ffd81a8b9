/// <summary>A guild data change that carries one value (e.g. the selected member's role id).</summary>
public delegate void FamilyManagerDataEvent<T>(T data);
