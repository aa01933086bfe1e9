#!/bin/sh
# Stand-in for the program's setup as the update site serves it: a small file the DownLoad dialog fetches; it installs nothing.
echo "MisaLix setup stand-in: nothing to install"
