/*
 * Base for cart lines: a required identifier plus an Expanded flag that raises change
 * notifications through SetProperty.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace InStoreApp.Models.Cart;

public abstract class CartLineModel : ObservableObject
{
    public required Guid Id { get; set; }
    
    private bool _expanded;
    public bool Expanded { 
        get => _expanded;
        set => SetProperty(ref _expanded, value); }
}
