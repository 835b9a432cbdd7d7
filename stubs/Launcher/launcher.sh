#!/bin/sh
# Stand-in for the game's launcher, which GameManager.Update starts when the shareware trial runs
# out. The build copies it into the game's working folder under the name the code starts.
echo "launcher started"
