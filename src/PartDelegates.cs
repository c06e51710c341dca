/// <summary>A compose card (ComBoItem) was tapped; ComposeUI adds or removes its part.</summary>
public delegate void SelectedComBoItem(ComBoItem comboItem, CarPartItem item);

/// <summary>A compose target (HeChengCarItem) was chosen, with its rarity and its index.</summary>
public delegate void SelectTargetRarity(HeChengCarItem item, int rarity, int index);

/// <summary>The part detail page equips a part.</summary>
public delegate void UsePart(CarPartItem item);

/// <summary>The part detail page levelled a part up: its row ID, part type and new level.</summary>
public delegate void LevelUp(int id, int partType, int level);

/// <summary>A part not yet owned (LockItem) was tapped.</summary>
public delegate void ChooseLockItem(CarPartItem item, PartProperty property, LockItem lockItem);

/// <summary>An owned part (UnLockItem) was tapped.</summary>
public delegate void ChooseUnLockItem(CarPartItem item, PartProperty property, UnLockItem unLockItem);
