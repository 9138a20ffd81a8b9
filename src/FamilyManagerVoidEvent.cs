/// <summary>A guild data change without arguments (FamilyManager events).</summary>
public delegate void FamilyManagerVoidEvent();
