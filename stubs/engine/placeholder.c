void tf_placeholder_c(void) {}
