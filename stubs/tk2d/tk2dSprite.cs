// Replacement for tk2d's tk2dSprite: the plain sprite (all behaviour is in tk2dBaseSprite).
public class tk2dSprite : tk2dBaseSprite {
}
